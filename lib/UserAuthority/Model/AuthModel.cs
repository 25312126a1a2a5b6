namespace UserAuthority.Model
{
    /// <summary>
    /// 菜单下的操作权限
    /// </summary>
    public class AuthModel
    {
        /// <summary>
        /// 权限编号(Reset/Switch/Finish/Middle/FD/SR...)
        /// </summary>
        public string AuthNo { get; set; }
    }
}
