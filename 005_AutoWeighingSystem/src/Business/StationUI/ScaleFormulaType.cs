using System.Collections.Generic;

namespace AutoWeighingSystem.Business.StationUI {
    /// <summary>
    /// <Summary: 站秤使用配方类型>
    /// </summary>
    public class ScaleFormulaType {
        /// <summary>
        /// 配方类型，如：普通配方(默认)、中小料配方，用于水性称/胶料称称量
        /// </summary>
        public string FormulaType {
            // FormulaType is free text while FormulaTypeSelection uses the FormulaTypes enum;
            // nothing here keeps the two in step.
            get;
            set;
        }

        /// <summary>
        /// 散料称配方类型：如：普通配方(默认)、中小料配方、干料/粉料 三种类型供选择
        /// </summary>
        public FormulaTypes FormulaTypeSelection {
            get; set;
        }

        /// <summary>
        /// 分段配方集合
        /// </summary>
        public List<SectionFormula> listSectionFormulas = new List<SectionFormula>();

        public ScaleFormulaType() {
        }
    }
}
