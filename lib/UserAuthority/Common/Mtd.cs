namespace UserAuthority.Common
{
    /// <summary>
    /// 权限模块的公共变量:当前登录用户、语言与指纹设置
    /// </summary>
    public static class Mtd
    {
        /// <summary>
        /// 当前登录用户名,未登录为空
        /// </summary>
        public static string UserName { get; set; } = string.Empty;
        /// <summary>
        /// 当前登录用户昵称,未登录为空
        /// </summary>
        public static string UserNickName { get; set; } = string.Empty;
        /// <summary>
        /// 菜单语言 zh-CN/zh-TW/en-US/id-ID/vi-VN/th-TH/es-ES
        /// </summary>
        public static string Language { get; set; } = "zh-CN";
        /// <summary>
        /// 是否使用指纹
        /// </summary>
        public static bool IsUseFinger { get; set; }
        /// <summary>
        /// 是否允许指纹登录
        /// </summary>
        public static bool IsFingerLogin { get; set; }
    }
}
