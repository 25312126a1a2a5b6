/*
 * Holds a single bool, BuckleWeight, as the result of a rubber check.
 */
using System;

namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 胶料校验结果
    /// </summary>
    public class WeighingRubberCheckModel
    {
        public bool BuckleWeight { get; set; }
    }
}
