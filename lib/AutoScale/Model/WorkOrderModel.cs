/*
 * Holds one work order's identity, product, numeric OrderState and batch counts; TargetBatchNum is
 * nullable, so a row may have no target at all.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// 工单
    /// </summary>
    public class WorkOrderModel
    {
        public int id { get; set; }
        public string WorkOrderNo { get; set; }
        public string ProductNo { get; set; }
        public int OrderState { get; set; }
        public int? TargetBatchNum { get; set; }
        public int FinishBatchNum { get; set; }
        public int OrderBatchNum { get; set; }
    }
}
