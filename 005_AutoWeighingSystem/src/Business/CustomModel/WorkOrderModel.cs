/*
 * Holds one work order's identity, batch counters and three ordered lists: scale formulas, mixer
 * process steps and rubber section formulas. Dispose releases no resources. It resets the fields
 * to empty or zero and gives each list a new empty instance, so the same object can be loaded with
 * the next order.
 */
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using System;
using System.Collections.Generic;

namespace AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 工单指令模型
    /// </summary>
    public class WorkOrderModel : IDisposable
    {
        /// <summary>
        /// 卷膜机代号
        /// </summary>
        public string BU_Code { get; set; }
        /// <summary>
        /// 产线号
        /// </summary>
        public string LineNo { get; set; }
        /// <summary>
        /// 工单号（工艺序列号）
        /// </summary>
        public string WorkOrderNo { get; set; }
        /// <summary>
        /// 配方号（工艺编码）
        /// </summary>
        public string FormulaNo { get; set; }
        /// <summary>
        /// 配方名称
        /// </summary>
        public string FormulaName { get; set; }
        /// <summary>
        /// 批次数（工艺批号）
        /// </summary>
        public int Batch { get; set; }
        /// <summary>
        /// 当前批次（执行批号）
        /// </summary>
        public int CurrentBatch { get; set; }
        //设置显示的橡料批次
        public int CurrentRubberBatch { get; set; }
        //设置显示的过程批次
        public int CurrentProcessBatch { get; set; }
        /// <summary>
        /// 起始批次（启动时起始批号）
        /// </summary>
        public int StartBatch { get; set; }
        /// <summary>
        /// 完成批次（完成批号）
        /// </summary>
        public int FinishBatch { get; set; }
        /// <summary>
        /// 是否完成
        /// </summary>
        public bool isComplete { get; set; }
        /// <summary>
        /// 配方模型（有先后顺序）
        /// </summary>
        public List<ScaleFormulaModel> listScaleFormulas = new List<ScaleFormulaModel>();
        /// <summary>
        /// 密炼机机台模型（有先后顺序）
        /// </summary>
        public List<MixerProcessModel> listMixerProcessModels = new List<MixerProcessModel>();
        /// <summary>
        /// 工艺段号的物料成方集合（有先后顺序）
        /// </summary>
        public List<SectionFormulaModel> listRubberSectionFormulas = new List<SectionFormulaModel>();

        /// <summary>
        /// 所有成员初始化空
        /// </summary>
        public void Dispose()
        {
            // Strings are reset to empty rather than null, so code reading them after a reset sees
            // "" instead of null. FormulaName is not among the reset fields and keeps its previous
            // value.
            WorkOrderNo = "";
            Batch = 0;
            BU_Code = "";
            CurrentBatch = 0;
            CurrentProcessBatch = 0;
            CurrentRubberBatch = 0;
            // All batch counters go back to zero, so a reused instance starts counting from the
            // beginning for the next order.
            FinishBatch = 0;
            FormulaNo = "";
            isComplete = false;
            LineNo = "";
            // Assigning new lists instead of calling Clear means any caller still holding an old
            // list keeps its items. Meanwhile this instance starts empty.
            listMixerProcessModels = new List<MixerProcessModel>();
            listScaleFormulas = new List<ScaleFormulaModel>();
            listRubberSectionFormulas = new List<SectionFormulaModel>();
            StartBatch = 0;
        }
    }
}
