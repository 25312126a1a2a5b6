using System.Collections.Generic;

namespace AutoWeighingSystem.Business.StationUI {
    /// <summary>
    /// One section of a recipe. Its CurrentBatch is separate from WorkOrder.CurrentBatch, and it
    /// keeps separate weighing states for the normal and rubber scales.
    /// </summary>
    public class SectionFormula {
        /// <summary>
        /// 当前批数
        /// </summary>
        public int CurrentBatch {
            get; set;
        }
        /// <summary>
        /// 段号
        /// </summary>
        public int Section {
            get; set;
        }
        /// <summary>
        /// 放料区序号/逻辑罐号
        /// </summary>
        public int DischargeIndex {
            get; set;
        }
        /// <summary>
        /// 称量状态
        /// </summary>
        public MeteringState meteringState {
            get; set;
        }
        /// <summary>
        /// 胶料称量状态
        /// </summary>
        public MeteringState rubberMeteringState {
            get; set;
        }
        /// <summary>
        /// 手动模式下的下料时间
        /// 手动模式下放料的时间
        /// </summary>        
        public int Interval {
            // Per-section discharge time; each FormulaDetail also carries its own Interval.
            get; set;
        }

        /// <summary>
        /// 配方具体物料/明细
        /// </summary>
        public List<FormulaDetail> listFormulaDetails = new List<FormulaDetail>();
        public SectionFormula() {
        }
    }
}
