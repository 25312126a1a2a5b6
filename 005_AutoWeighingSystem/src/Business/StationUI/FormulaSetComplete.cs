namespace AutoWeighingSystem.Business.StationUI {

    /// <summary>
    /// 二阶段预干混和液体称，用于保存PLC配方完成写入信息
    /// </summary>
    public class FormulaSetComplete {
        /// <summary>
        /// PLC保持寄存器地址
        /// </summary>
        public string IO_Address {
            get; set;
        }
        /// <summary>
        /// true已写入 false未写入
        /// </summary>
        public bool isSetComplete {
            // A new object starts false, so an address counts as not yet written until this is
            // set.
            get; set;
        }
    }

}
