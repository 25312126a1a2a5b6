/*
 * Holds one packing label's fields as strings. ReportPrintHelper.PrintCard_New copies each field
 * into the label item whose Key equals the property name, and appends " kg" to both weights.
 */
namespace Model
{
    /// <summary>
    /// 包装小标签的内容（ucPackingScale 每记录一包填一次，补打时重用）
    /// </summary>
    public class PrintModel
    {
        public string WorkOrderNo { get; set; }
        public string Barcode { get; set; }
        /// <summary>
        /// 包次
        /// </summary>
        public string BatchNo { get; set; }
        public string Factory { get; set; }
        public string FormulaName { get; set; }
        public string FormulaNo { get; set; }
        /// <summary>
        /// 母炼胶（配方）总重
        /// </summary>
        public string MasterbatchWeight { get; set; }
        public string PackingWeight { get; set; }
    }
}
