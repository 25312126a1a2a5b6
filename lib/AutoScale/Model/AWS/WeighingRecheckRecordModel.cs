/*
 * Keeps, for one step on one scale in a batch of a work order, the set weight, the weighed value
 * and the recheck value as decimals.
 */
using System;

namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 称量复秤记录
    /// </summary>
    public class WeighingRecheckRecordModel
    {
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
        public int ScaleNo { get; set; }
        public int StepNo { get; set; }
        public decimal SettingValue { get; set; }
        public decimal WeighingValue { get; set; }
        public decimal RecheckingValue { get; set; }
    }
}
