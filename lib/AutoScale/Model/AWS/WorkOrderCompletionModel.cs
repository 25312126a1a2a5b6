/*
 * Reports one completed batch of a work order along with its decimal batch weight.
 */
using System;

namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 工单完成批次
    /// </summary>
    public class WorkOrderCompletionModel
    {
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
        public decimal BatchWeight { get; set; }
    }
}
