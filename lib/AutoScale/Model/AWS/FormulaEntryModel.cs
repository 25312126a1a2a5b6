/*
 * Describes one formula step: MFormulaGUID holds a formula GUID, StepNo numbers the step, and the
 * other members give the material, its weight and decimal weighing settings.
 */
using System;

namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 配方明细
    /// </summary>
    public class FormulaEntryModel
    {
        public int id { get; set; }
        public string MFormulaGUID { get; set; }
        public int StepNo { get; set; }
        public string MaterialNo { get; set; }
        public decimal MaterialWeight { get; set; }
        public decimal Speed1 { get; set; }
        public decimal DropDiff { get; set; }
        public decimal Tolerance { get; set; }
        public decimal Inch { get; set; }
    }
}
