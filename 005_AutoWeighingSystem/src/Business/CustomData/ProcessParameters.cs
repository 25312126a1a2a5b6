using System;

namespace AutoWeighingSystem.Business.CustomData
{
    /// <summary>
    /// 工艺参数类
    /// </summary>
    public class ProcessParameters : IDisposable
    {
        /// <summary>
        /// 工单号
        /// </summary>
        public string WorkOrderNo { get; set; }
        /// <summary>
        /// 顺列号
        /// </summary>
        public int Batch { get; set; }
        /// <summary>
        /// 小摩伦段
        /// </summary>
        public int SN { get; set; }
        /// <summary>
        /// 作业类型：CB硫磺打包主程序配方对应的作业类型,PB溶解预塑配方对应的作业类型。
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public decimal Time { get; set; }
        /// <summary>
        /// 温度
        /// </summary>
        public decimal Temperature { get; set; }
        /// <summary>
        /// 转速
        /// </summary>
        public decimal Speed { get; set; }
        /// <summary>
        /// 压力
        /// </summary>
        public decimal Pressure { get; set; }
        /// <summary>
        /// 后续条件
        /// </summary>
        public int Condition { get; set; }
        /// <summary>
        /// 电流
        /// </summary>
        public decimal Current { get; set; }
        /// <summary>
        /// 能量
        /// </summary>
        public decimal Power { get; set; }
        /// <summary>
        /// BU单元编号
        /// </summary>
        public string BU_Code { get; set; }
        #region IDispose成员
        /// <summary>
        /// Dispose only resets the fields to empty strings and zeros and releases nothing, so the
        /// same instance can still be read or refilled after it. Strings become "" rather than
        /// null.
        /// </summary>
        public void Dispose()
        {
            WorkOrderNo = "";
            BU_Code = "";
            Type = 0;
            Time = 0;
            Temperature = 0;
            Speed = 0;
            Condition = 0;
            Current = 0;
            Batch = 0;
            Power = 0;
            Pressure = 0;
        }
        #endregion
    }
}
