namespace AutoWeighingSystem.Business.Scales
{
    /// <summary>
    /// 配方相关参数
    /// </summary>
    public class ScaleGroupParam
    {
        /// <summary>
        /// 秤的类型
        /// </summary>
        public string ScaleType { get; set; }
        /// <summary>
        /// 配方
        /// </summary>
        public string Fromula { get; set; }
        /// <summary>
        /// 从PLC获取的配方的重量数据
        /// </summary>
        public string GetWeighings { get; set; }
        /// <summary>
        /// 从PLC获取的配方对应的下料管道
        /// </summary>
        public string ConduitNo { get; set; }
        /// <summary>
        /// 从PLC获取的计量值
        /// </summary>
        public string Measurement { get; set; }
        /// <summary>
        /// 从PLC获取的计量值对应的下料管道
        /// </summary>
        public string MeasurementConduitNo { get; set; }
        /// <summary>
        /// 从PLC获取的当前重量值
        /// </summary>
        public string RealTime { get; set; }
        /// <summary>
        /// 明细料/批次料
        /// </summary>
        public string FunctionFlag { get; set; }
        /// <summary>
        /// 中检信号
        /// </summary>
        public string MiddleCheck { get; set; }
        /// <summary>
        /// 称重开始
        /// </summary>
        public string MeteringStart { get; set; }
        /// <summary>
        /// 放料开始
        /// </summary>
        public string DischargeStart { get; set; }
        /// <summary>
        /// 中检放料
        /// </summary>
        public string MiddleDischargeStart { get; set; }
        /// <summary>
        /// 发送扫码信号
        /// </summary>
        public string ScanBarcodeStart { get; set; }
        /// <summary>
        /// 配方下载信号
        /// </summary>
        public string DownLoadFormula { get; set; }
        /// <summary>
        /// 重量信号上传
        /// </summary>
        public string UploadWeighings { get; set; }
    }
}
