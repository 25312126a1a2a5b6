/*
 * Describes one weighing in a batch of a work order: the bucket and channel the material came
 * from, material and step, weighed value, timing figures, measurement index, barcode and rubber
 * check result.
 */
using System;

namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 称量记录
    /// </summary>
    public class WeighingRecordModel
    {
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
        public string ScaleNo { get; set; }
        public int AreaNo { get; set; }
        public int BucketNo { get; set; }
        public string BucketGroupNo { get; set; }
        public int ChannelNo { get; set; }
        public string MaterialNo { get; set; }
        public int StepNo { get; set; }
        public decimal WeighingValue { get; set; }
        public string StartTime { get; set; }
        public int HighSpeedTime { get; set; }
        public int LowSpeedTime { get; set; }
        public int MeasurementIndex { get; set; }
        public bool isLastMeter { get; set; }
        public string Barcode { get; set; }
        /// <summary>
        /// Not created by this class, so it stays null until a caller assigns a
        /// WeighingRubberCheckModel.
        /// </summary>
        public WeighingRubberCheckModel rubberCheckModel { get; set; }
    }
}
