using System;
using System.Collections.Generic;

namespace MQTTClass
{
    /// <summary>
    /// Handshake carries no Serializable attribute. H_Operation must therefore be null when an
    /// order is binary-serialized together with its scales.
    /// </summary>
    [Serializable]
    public class MWorkOrder : IDisposable
    {
        /// <summary>
        /// 工单号
        /// </summary>
        public string WorkOrderNo { get; set; }
        /// <summary>
        /// 执行线号
        /// </summary>
        public int LineNo { get; set; }

        /// <summary>
        /// 批次
        /// </summary>
        public int Batch { get; set; }
        /// <summary>
        /// 配方编码
        /// </summary>
        public string FormulaCode { get; set; }
        /// <summary>
        /// 配方详情
        /// </summary>
        public string FormualDetails { get; set; }
        /// <summary>
        /// 称
        /// </summary>
        public List<MScale> ListScales { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public WorkOrderStateEnum WoState { get; set; }
        /// <summary>
        /// 卸料线号
        /// </summary>
        public int DischargeLineNo { get; set; }
        /// <summary>
        /// 握手
        /// </summary>
        public Handshake H_Operation { get; set; } = null;
        /// <summary>
        /// Resets the order for reuse rather than releasing it. State returns to AwaitProducted,
        /// the scale list becomes empty, strings become "" and numbers become 0. H_Operation is
        /// kept.
        /// </summary>
        public void Dispose()
        {
            WoState = WorkOrderStateEnum.AwaitProducted;
            ListScales = new List<MScale>();
            FormualDetails = "";
            FormulaCode = "";
            WorkOrderNo = "";
            LineNo = 0;
            Batch = 0;
            DischargeLineNo = 0;
            LineNo = 0;
    }
}
}
