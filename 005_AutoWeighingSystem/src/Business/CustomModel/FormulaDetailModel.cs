using System;

namespace AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 配方明细模型
    /// </summary>
    public class FormulaDetailModel
    {
        /// <summary>
        /// 唯一sn
        /// </summary>
        public Int64 DenseRank { get; set; }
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
        /// <summary>
        /// 起始批次（启动时起始批号）
        /// </summary>
        public int StartBatch { get; set; }
        /// <summary>
        /// 配方类型
        /// </summary>
        public string FormulaType { get; set; }
        /// <summary>
        /// 区域号
        /// </summary>
        public int AreaNo { get; set; }
        /// <summary>
        /// 管路号
        /// </summary>
        public string ConduitNo { get; set; }
        /// <summary>
        /// 管路号后三位排序
        /// </summary>
        public int ConduitNoSort { get; set; }
        /// <summary>
        /// 机台号（称号）
        /// </summary>
        public int BarrelNo { get; set; }
        /// <summary>
        /// 料桶号
        /// </summary>
        public string BucketNo { get; set; }
        /// <summary>
        /// 料桶组号
        /// </summary>
        public string BucketGroupNo { get; set; }
        /// <summary>
        /// 工艺步骤序号（工艺段号）
        /// </summary>
        public int Section { get; set; }
        /// <summary>
        /// 物料号
        /// </summary>
        public string MaterialNo { get; set; }
        /// <summary>
        /// 物料名
        /// </summary>
        public string MaterialName { get; set; }
        /// <summary>
        /// 物料类型
        /// </summary>
        public string MaterialType { get; set; }
        /// <summary>
        /// 设定值（物料重量）
        /// </summary>
        public decimal SetValue { get; set; }
        /// <summary>
        /// 原始重量
        /// </summary>
        public decimal OriginalWeight { get; set; }
        /// <summary>
        /// 速度
        /// </summary>
        public decimal Speed { get; set; }
        /// <summary>
        /// 落差
        /// </summary>
        public decimal Drop { get; set; }
        /// <summary>
        /// 停止值（欠差值）
        /// </summary>
        public decimal StopValue { get; set; }
        /// <summary>
        /// 超差上限
        /// </summary>
        public decimal OverproofUp { get; set; }
        /// <summary>
        /// 超差下限
        /// </summary>
        public decimal OverproofDown { get; set; }
        /// <summary>
        /// 进给（点动量）
        /// </summary>
        public decimal Inch { get; set; }
        /// <summary>
        /// 间隔
        /// </summary>
        public int Interval { get; set; }
        /// <summary>
        /// 称量序列号
        /// </summary>
        public string WeighingSequenceNo { get; set; }
        /// <summary>
        /// 称量记录序列
        /// </summary>
        public Int64 Sequence { get; set; }
        /// <summary>
        /// 实际重量
        /// </summary>
        public decimal ActualValue { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public String StartTime { get; set; }
        /// <summary>
        /// 高速时间
        /// </summary>
        public int HighSpeedTime { get; set; }
        /// <summary>
        /// 低速时间
        /// </summary>
        public int LowSpeedTime { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// 条码扫描状态
        /// </summary>
        public BarcodeScanStateEnum BarcodeState { get; set; }
        /// <summary>
        /// 当前配方明细材料执行配料状态
        /// </summary>
        public MaterialMeteringStateEnum materialMeteringState { get; set; }
    }
}
