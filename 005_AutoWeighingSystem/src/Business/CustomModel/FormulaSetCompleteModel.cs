namespace AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// One item set on a lower device: its address, the value as a string, and whether setting
    /// finished.
    /// </summary>
    public class FormulaSetCompleteModel
    {
        /// <summary>
        /// 项次
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 下位机地址
        /// </summary>
        public string IO_Address { get; set; }
        /// <summary>
        /// 下位机值是否设定完成
        /// </summary>
        public bool isSetComplete { get; set; }
        /// <summary>
        /// 下位机值
        /// </summary>
        public string DeviceValue { get; set; }
    }
}
