/*
 * Carries one collected attribute for a batch of a work order on a given line and machine type;
 * the attribute value is text, while DischargeTemp is a separate decimal.
 */
using System;

namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 数据采集
    /// </summary>
    public class DataCollectionModel
    {
        public int LineID { get; set; }
        public int MachineType { get; set; }
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
        public string AttributeID { get; set; }
        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
        public decimal DischargeTemp { get; set; }
    }
}
