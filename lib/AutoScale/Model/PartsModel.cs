/*
 * Describes one raw material: number, name, class, units, decimal weights per bag and per barcode,
 * and an integer UsefulLife.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// 原料
    /// </summary>
    public class PartsModel
    {
        public string PartNo { get; set; }
        public string PartName { get; set; }
        public string PartClass { get; set; }
        public string Units { get; set; }
        public decimal UnitBagWeight { get; set; }
        public decimal UnitBarcodeWeight { get; set; }
        public int UsefulLife { get; set; }
    }
}
