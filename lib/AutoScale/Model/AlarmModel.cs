/*
 * Carries one alarm: AlarmGroup and AlarmCode identify it, and WorkOrderNo with Batch tie it to a
 * batch of a work order.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// 报警记录
    /// </summary>
    public class AlarmModel
    {
        public string AlarmGroup { get; set; }
        public string AlarmCode { get; set; }
        /// <summary>
        /// 报警文字（当前语言）
        /// </summary>
        public string AlarmMsg { get; set; }
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
    }
}
