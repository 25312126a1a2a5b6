using System.Collections.Generic;

namespace AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 配方模型
    /// </summary>
    public class ScaleFormulaModel
    {
        /// <summary>
        /// 配方类型
        /// </summary>
        public string FormulaType { get; set; }

        /// <summary>
        /// 使用配方下标
        /// </summary>
        public ScaleFormulaTypeEnum ScaleFormulaType { get; set; }

        /// <summary>
        /// 配方区域工艺段集合
        /// </summary>
        public List<SectionFormulaModel> listSectionFormulas = new List<SectionFormulaModel>();
    }
}
