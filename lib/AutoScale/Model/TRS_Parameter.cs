/*
 * Holds decimal settings for a batch of a work order: a low and a high speed each with its time,
 * an interval time, a speed change range, and TRS_C and TRS_Gn.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// 恒温混炼参数
    /// </summary>
    public class TRS_Parameter
    {
        public string TRS_WorkOrderNo { get; set; }
        public int TRS_Batch { get; set; }
        public decimal TRS_LowSpeed { get; set; }
        public decimal TRS_LowTime { get; set; }
        public decimal TRS_HighSpeed { get; set; }
        public decimal TRS_HighTime { get; set; }
        public decimal TRS_IntervalTime { get; set; }
        public decimal TRS_RotateSpeedChangeRange { get; set; }
        public decimal TRS_C { get; set; }
        public decimal TRS_Gn { get; set; }
    }
}
