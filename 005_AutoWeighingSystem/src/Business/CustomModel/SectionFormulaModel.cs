using AutoWeighingSystem.Business.PropertyUI;
using System.Collections.Generic;

namespace AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 工艺步骤形式化
    /// </summary>
    public class SectionFormulaModel
    {
        /// <summary>
        /// 工单号（工艺序列号）
        /// </summary>
        public string WorkOrderNo { get; set; }
        /// <summary>
        /// 配方编号（工艺编码）
        /// </summary>
        public string FormulaNo { get; set; }
        /// <summary>
        /// 当前批次（执行批号）
        /// </summary>
        public int CurrentBatch { get; set; }
        /// <summary>
        /// 工艺段号（工艺步骤号）
        /// </summary>
        public int Section { get; set; }
        /// <summary>
        /// 存放段号索引
        /// </summary>
        public int DischargeIndex { get; set; }
        /// <summary>
        /// 称量状态
        /// </summary>
        public MeteringStateEnum meteringState { get; set; }
        /// <summary>
        /// 间隔时间
        /// </summary>
        public int Interval { get; set; }
        /// <summary>
        /// 工艺段号的物料成方集合
        /// </summary>
        public List<FormulaDetailModel> listFormulaDetails = new List<FormulaDetailModel>();
    }
}
