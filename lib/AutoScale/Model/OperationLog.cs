/*
 * Records one operator action: its type, the window and content, the field changed with its old
 * and new values, who did it and when.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// 操作日志
    /// </summary>
    public class OperationLog
    {
        public string OperatingType { get; set; }
        public string OperatingForm { get; set; }
        public string OperatingContent { get; set; }
        public string Field { get; set; }
        public string OldValve { get; set; }
        public string NewValue { get; set; }
        public string Operator { get; set; }
        public DateTime OperatingTime { get; set; }
    }
}
