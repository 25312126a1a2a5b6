/*
 * Tracks one calibration run on a scale: type as number and text, set value, tolerance, measured
 * value, start and end times, state and an error flag.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// 自动校秤
    /// </summary>
    public class AutoCalibrateScaleModel
    {
        public int ScaleNo { get; set; }
        public int CalibrateType { get; set; }
        public string CalibrateTypeTxt { get; set; }
        public decimal SetValue { get; set; }
        public decimal Tolerance { get; set; }
        public decimal CalibrateRealValue { get; set; }
        public DateTime CalibrateStartTime { get; set; }
        public DateTime CalibrateEndTime { get; set; }
        /// <summary>
        /// Defaults to DisabledCalibrate, the enum's first member, until set.
        /// </summary>
        public CalibrateStateEnum CalibrateState { get; set; }
        public bool IsError { get; set; }
    }
}
