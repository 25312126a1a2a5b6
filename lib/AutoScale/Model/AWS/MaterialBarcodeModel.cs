/*
 * Pairs a barcode with its material number and a bool shelf-life flag.
 */
using System;

namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 原料条码
    /// </summary>
    public class MaterialBarcodeModel
    {
        public string Barcode { get; set; }
        public string MaterialNo { get; set; }
        public bool BarcodeShelfLife { get; set; }
    }
}
