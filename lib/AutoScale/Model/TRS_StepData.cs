/*
 * Holds one indexed step for a batch of a work order: set time and temperature; measured time,
 * temperature and speed; theoretical temperature, speed and rise speed; the measured rise speed
 * and deviations; a speed addition and the output speed. Every value except Index, WorkOrderNo and
 * Batch is a decimal.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// 恒温混炼步数据
    /// </summary>
    public class TRS_StepData
    {
        public int Index { get; set; }
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
        public decimal SetTime { get; set; }
        public decimal SetTemperature { get; set; }
        public decimal CurrentTime { get; set; }
        public decimal CurrentTemperature { get; set; }
        public decimal CurrentRotateSpeed { get; set; }
        public decimal TheoreticalTemperature { get; set; }
        public decimal TheoreticalRotateSpeed { get; set; }
        public decimal TheoreticalTemperatureRiseSpeed { get; set; }
        public decimal TemperatureDeviation { get; set; }
        public decimal TemperatureRiseSpeed { get; set; }
        public decimal TemperatureRiseSpeedDeviation { get; set; }
        public decimal RotateSpeedAdd { get; set; }
        public decimal OutPutRotateSpeed { get; set; }
    }
}
