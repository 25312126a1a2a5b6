/*
 * Holds one text attribute value for a batch of a work order, placed by ProcessType and ProcessSN
 * and labelled with an AttributeGroup, ID and name.
 */
using System;

namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 工艺类型记录
    /// </summary>
    public class ProcessTypeRecordModel
    {
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
        public int ProcessType { get; set; }
        public int ProcessSN { get; set; }
        public string AttributeGroup { get; set; }
        public string AttributeID { get; set; }
        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
    }
}
