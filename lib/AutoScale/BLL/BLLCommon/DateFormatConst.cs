namespace AutoScale.BLL.BLLCommon
{
    /// <summary>
    /// 日期格式
    /// </summary>
    public static class DateFormatConst
    {
        /// <summary>
        /// 传给数据层的日期时间格式
        /// </summary>
        public const string DBDateTimeFormat = "yyyy-MM-dd HH:mm:ss";
    }
}
