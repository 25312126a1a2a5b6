/*
 * Records AddSeconds, a whole number of seconds, against one batch of a work order on a machine,
 * together with a Corp code.
 */
using System;

namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 工时
    /// </summary>
    public class ManHours
    {
        public string Corp { get; set; }
        public int MachineID { get; set; }
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
        public int AddSeconds { get; set; }
    }
}
