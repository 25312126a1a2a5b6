/*
 * One sample for a batch of a work order: a time value with the temperature and rotating speed
 * read at that time, all decimals.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// 恒温混炼采集数据
    /// </summary>
    public class TRS_DataCollection
    {
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
        public decimal CurrentTime { get; set; }
        public decimal CurrentTemperature { get; set; }
        public decimal CurrentRotateSpeed { get; set; }
    }
}
