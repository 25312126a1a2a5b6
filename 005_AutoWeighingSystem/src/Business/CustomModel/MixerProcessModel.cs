using System;

namespace AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// One mixer process step, identified by WorkOrderNo and StepNo. DischargeScale and
    /// ArrDischargeScale are independent properties: setting one never updates the other, so
    /// whoever fills the model must keep them consistent. MixingTime, DownTime and UpTime are
    /// decimal, while TippingBucketTime is int, so fractional values survive only in the first
    /// three. IsLowMixer is a plain flag with no parameters of its own here.
    /// </summary>
    public class MixerProcessModel
    {
        /// <summary>
        /// 工艺类型（Type）：1 胶料，2 胶料主磅，3 投料，10 密炼排料；其余为药品及升温斜率
        /// </summary>
        public enum ProcessType
        {
            Rubber = 1,
            RubberMaster = 2,
            Material = 3,
            Chemical1 = 4,
            Chemical2 = 5,
            Chemical3 = 6,
            Chemical4 = 7,
            Chemical5 = 8,
            Chemical6 = 9,
            Discharge = 10,
            Chemical7 = 11,
            Chemical8 = 12,
            TemperatureRiseSlope = 13
        }
        /// <summary>
        /// 工单号（工艺序列号）
        /// </summary>
        public string WorkOrderNo { get; set; }
        /// <summary>
        /// 工艺步骤ID
        /// </summary>
        public int SN { get; set; }
        /// <summary>
        /// 工艺段号（工艺步骤号）
        /// </summary>
        public int StepNo { get; set; }
        /// <summary>
        /// 配方编号（工艺编码）
        /// </summary>
        public string ConfigCode { get; set; }
        /// <summary>
        /// 步骤类型
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 混炼时间℠
        /// </summary>
        public decimal MixingTime { get; set; }
        /// <summary>
        /// 温度℃
        /// </summary>
        public decimal Temperature { get; set; }
        /// <summary>
        /// 速度RPM
        /// </summary>
        public decimal Speed { get; set; }
        /// <summary>
        /// 压力Kg
        /// </summary>
        public decimal Pressure { get; set; }
        /// <summary>
        /// 转换条件
        /// </summary>
        public int Condition { get; set; }
        /// <summary>
        /// 翻斗时间（传送带翻斗时间）
        /// </summary>
        public int TippingBucketTime { get; set; }
        /// <summary>
        /// 下栓动作完毕的时间
        /// </summary>
        public decimal DownTime { get; set; }
        /// <summary>
        /// 关闭溢料栓的时间
        /// </summary>
        public decimal UpTime { get; set; }
        /// <summary>
        /// 调度注释
        /// </summary>
        public string ProcessMassage { get; set; }
        /// <summary>
        /// 控制字
        /// </summary>
        public string WordCode { get; set; }
        /// <summary>
        /// 放料档位
        /// </summary>
        public string DischargeScale { get; set; }
        /// <summary>
        /// 放料档位
        /// </summary>
        public char[] ArrDischargeScale { get; set; }

        /// <summary>
        /// 高低速
        /// </summary>
        public int HighLowSpeed { get; set; }

        /// <summary>
        /// 是否低速（不提供参数，下发完高速后，低速自动走）
        /// </summary>
        public bool IsLowMixer { get; set; }
    }
}
