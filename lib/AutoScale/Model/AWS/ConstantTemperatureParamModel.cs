using System;

namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 恒温混炼PID参数
    /// </summary>
    public class ConstantTemperatureParamModel
    {
        public string FormulaGUID { get; set; }
        public string FormulaCode { get; set; }
        public decimal P { get; set; }
        public decimal I { get; set; }
        public decimal D { get; set; }
        public decimal MinRotatingSpeed { get; set; }
        public decimal MaxRotatingSpeed { get; set; }
    }
}
