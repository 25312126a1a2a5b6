namespace AutoWeighingSystem.Business.StationUI {
    /// <summary>
    /// 配方中具体的物料信息
    /// </summary>
    public class FormulaDetail {
        /// <summary>
        /// 工厂编码
        /// </summary>
        public string BU_Code {
            // The order keys are copied onto each material line so it can be handled on its own;
            // nothing here checks that they match the owning WorkOrder.
            get; set;
        }
        /// <summary>
        /// 生产线编码
        /// </summary>
        public string LineNo {
            get; set;
        }
        /// <summary>
        /// 生产工单号
        /// </summary>
        public string WorkOrderNo {
            get; set;
        }
        /// <summary>
        /// 配方号
        /// </summary>
        public string FormulaNo {
            get; set;
        }
        /// <summary>
        /// 整车批数
        /// </summary>
        public int Batch {
            get; set;
        }
        /// <summary>
        /// 段号
        /// </summary>
        public int Section {
            get; set;
        }
        /// <summary>
        /// 预干混开始批数
        /// </summary>
        public int StartBatch {
            get; set;
        }
        /// <summary>
        /// 预干混当前批数
        /// </summary>
        public int CurrentBatch {
            get; set;
        }
        /// <summary>
        /// 散料称斗号
        /// </summary>
        public string ConduitNo {
            get; set;
        }
        /// <summary>
        /// 散料称斗号顺序
        /// </summary>
        public int ConduitNoSort {
            // ConduitNo is text, so sort by this number instead: compared as strings, "10" comes
            // before "2".
            get; set;
        }
        /// <summary>
        /// 配方类型
        /// 01手动，02普通混合
        /// </summary>
        public string FormulaType {
            // Held as a text code, so "01" and "1" are different values.
            get; set;
        }
        /// <summary>
        /// 物料编码
        /// </summary>
        public string MaterialNo {
            get; set;
        }
        /// <summary>
        /// 物料名称
        /// </summary>
        public string MaterialName {
            get; set;
        }
        /// <summary>
        /// 物料类型
        /// </summary>
        public string MaterialType {
            get; set;
        }
        /// <summary>
        /// 单车原重
        /// </summary>
        public decimal OriginalWeight {
            get; set;
        }
        /// <summary>
        /// 物料重量
        /// 目标重量/称量值
        /// </summary>
        public decimal Weight {
            // Weight is the target; OriginalWeight is kept beside it. Decimal keeps values such as
            // 0.1 exact, which double would not.
            get; set;
        }
        /// <summary>
        /// 实际重量/实际称量重量
        /// </summary>
        public decimal ActualValue {
            get; set;
        }
        /// <summary>
        /// 下料速度
        /// 快速/慢速
        /// </summary>
        public decimal Speed {
            get; set;
        }
        /// <summary>
        /// 提前量
        /// 落差
        /// </summary>
        public decimal Drop {
            get; set;
        }
        /// <summary>
        /// 实际提前量
        /// 落差 = 落差 + 修正值
        /// 注意：初始化时=落差值，实际提前量值 = 原落差值+修正值，并不以1% 批次清零为依据
        /// </summary>
        public decimal StopValue {
            // Drop keeps its set value while StopValue takes the correction: Drop 0.50 with a
            // correction of 0.05 gives StopValue 0.55, and Drop stays 0.50.
            get; set;
        }        
        /// <summary>
        /// 寸动值
        /// </summary>
        public decimal Inch {
            get; set;
        }
        /// <summary>
        /// 超差上限
        /// </summary>
        public decimal OverproofUp {
            get; set;
        }
        /// <summary>
        /// 超差下限
        /// </summary>
        public decimal OverproofDown {
            get; set;
        }
        /// <summary>
        /// 区域编号
        /// </summary>
        public int AreaNo {
            get; set;
        }
        /// <summary>
        /// 桶号序号
        /// </summary>
        public int BarrelNo {
            get; set;
        }
        /// <summary>
        /// 料桶编号
        /// </summary>
        public string BucketNo {
            get; set;
        }
        /// <summary>
        /// 料桶组号
        /// </summary>
        public string BucketGroupNo {
            get; set;
        }
        /// <summary>
        /// 配方信息有序排序
        /// </summary>
        public long Sequence {
            get; set;
        }
        /// <summary>
        /// 卸料时间间隔，即放料时间
        /// </summary>
        public int Interval {
            get; set;
        }

        /// <summary>
        /// 物料条码
        /// </summary>
        public string Barcode {
            get; set;
        }
        /// <summary>
        /// 物料扫码状态
        /// </summary>
        public BarcodeScanState BarcodeState {
            get; set;
        }
        /// <summary>
        /// 物料物理状态（固体、流体、液体）
        /// </summary>
        public MaterialMeteringState materialMeteringState {
            get; set;
        }
        /// <summary>
        /// Until set, numbers here are zero and strings are null, so an unset tolerance or weight
        /// reads as 0.
        /// </summary>
        public FormulaDetail() {
        }
    }
}
