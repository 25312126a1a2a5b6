namespace AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 配料系统配料下料时使用的地址组名-工厂
    /// </summary>
    public class ScaleGroupParamModel
    {
        /// <summary>
        /// 是否螺旋系统
        /// </summary>
        public bool IsHelix { get; set; }
        /// <summary>
        /// 配料小车类型
        /// </summary>
        public string ScaleType { get; set; }
        /// <summary>
        /// 配方参数组名
        /// </summary>
        public string Fromula { get; set; }
        /// <summary>
        /// 获取实际落差重量
        /// </summary>
        public string GetWeighings { get; set; }
        /// <summary>
        /// 管路
        /// </summary>
        public string ConduitNo { get; set; }
        /// <summary>
        /// 物料类型
        /// </summary>
        public string Measurement { get; set; }
        /// <summary>
        /// 物料类型管路
        /// </summary>
        public string MeasurementConduitNo { get; set; }
        /// <summary>
        /// 称量(落差称量值 + 欠差称量值，前端页面显示)
        /// </summary>
        public string RealTime { get; set; }
        /// <summary>
        /// 下料功能标志（用来确定称量类型）
        /// </summary>
        public string FunctionFlag { get; set; }
        /// <summary>
        /// 配料小车的下位机临时过渡值
        /// </summary>
        public string MiddleCheck { get; set; }
        /// <summary>
        /// 配料启动地址组名
        /// </summary>
        public string MeteringStart { get; set; }
        /// <summary>
        /// 放料启动地址组名
        /// </summary>
        public string DischargeStart { get; set; }
        /// <summary>
        /// 15管路坐标
        /// </summary>
        public string MiddleDischargeStart { get; set; }
        /// <summary>
        /// 扫码开始
        /// </summary>
        public string ScanBarcodeStart { get; set; }
        /// <summary>
        /// 下发配方
        /// </summary>
        public string DownLoadFormula { get; set; }
        /// <summary>
        /// 上发重量
        /// </summary>
        public string UploadWeighings { get; set; }
        /// <summary>
        /// 获取速度
        /// </summary>
        public string GetSpeeds { get; set; }
        /// <summary>
        /// 配方速度
        /// </summary>
        public string SpeedItems { get; set; }
    }
}
