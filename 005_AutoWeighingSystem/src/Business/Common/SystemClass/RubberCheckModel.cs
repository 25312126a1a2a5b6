namespace AutoWeighingSystem.Business.Common.SystemClass
{
    /// <summary>
    /// 胶料校验模型
    /// </summary>
    public class RubberCheckModel
    {
        /// <summary>
        /// 是否有效期校验
        /// </summary>
        public bool ExpirationDate { get; set; }
        /// <summary>
        /// 是否重新扫描PT条码
        /// </summary>
        public bool Rescan { get; set; }

        /// <summary>
        /// 是否校验胶料进扣重量
        /// </summary>
        public bool BuckleWeight { get; set; }

        /// <summary>
        /// 是否需要校验
        /// </summary>
        public bool IsCheck { get; set; }
    }
}
