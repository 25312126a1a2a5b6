/*
 * Holds what an LED board shows: work order, formula number and name, two batch counts and a
 * ProductionState, which defaults to its first value LEDWriteAuto.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// LED看板内容
    /// </summary>
    public class LEDBoardModel
    {
        public string WorkOrderNo { get; set; }
        public string FormulaNo { get; set; }
        public string FormulaName { get; set; }
        public int Batch { get; set; }
        public int CurBatch { get; set; }
        public ProductionState ProductionState { get; set; }
    }
}
