using System;

namespace MQTTClass
{
    /// <summary>
    /// Serializable together with MScale, which holds a list of these. Every member is a plain
    /// value, string or decimal.
    /// </summary>
    [Serializable]
    public class MFormulaDetail : IDisposable
    {
        public long DenseRank { get; set; }
        /// <summary>
        /// 物料的BUCode
        /// </summary>
        public string BU_Code { get; set; }
        /// <summary>
        /// 线号
        /// </summary>
        public string  LineNo { get; set; }
        /// <summary>
        /// 工单号
        /// </summary>
        public string WorkOrderNo { get; set; }
        /// <summary>
        /// 配方代码
        /// </summary>
        public string FormulaNo { get; set; }
        /// <summary>
        /// 配方名称
        /// </summary>
        public string FormulaName { get; set; }
        /// <summary>
        /// 批次总量,工单批次
        /// </summary>
        public int Batch { get; set; }
        /// <summary>
        /// 当前批次
        /// </summary>
        public int CurrentBatch { get; set; }
        /// <summary>
        /// 起始批次
        /// </summary>
        public int StartBatch { get; set; }
        /// <summary>
        /// 物料序号
        /// </summary>
        public long Sequence { get; set; }
        /// <summary>
        /// 当前操作物料序号
        /// </summary>
        public string WeighingSequenceNo { get; set; }
        /// <summary>
        /// 配方类型
        /// </summary>
        public string FormulaType { get; set; }
        /// <summary>
        /// 区域
        /// </summary>
        public int AreaNo { get; set; }
        /// <summary>
        /// 管路编号
        /// </summary>
        public string ConduitNo { get; set; }
        /// <summary>
        /// 管路编号_顺序
        /// </summary>
        public int ConduitNoSort { get; set; }
        /// <summary>
        /// 料仓编号-----个数不定
        /// </summary>
        public int BarrelNo { get; set; }
        /// <summary>
        /// 料桶编号
        /// </summary>
        public string BucketNo { get; set; }
        /// <summary>
        /// 料桶组编号
        /// </summary>
        public string BucketGroupNo { get; set; }
        /// <summary>
        /// 段数号----不用个数不定
        /// </summary>
        public int Section { get; set; }
        /// <summary>
        /// 物料编号
        /// </summary>
        public string MaterialNo { get; set; }
        /// <summary>
        /// 物料类型
        /// </summary>
        public string MaterialType { get; set; }
        /// <summary>
        /// Weights and limits are decimal, so values such as 0.1 are kept exactly in base 10, with
        /// no binary rounding.
        /// </summary>
        public decimal SetValue { get; set; }
        /// <summary>
        /// 实际饼和
        /// </summary>
        public decimal OriginalWeight { get; set; }
        /// <summary>
        /// 低速
        /// </summary>
        public decimal Speed { get; set; }
        /// <summary>
        /// 预警
        /// </summary>
        public decimal Drop { get; set; }
        /// <summary>
        /// 停止
        /// </summary>
        public decimal StopValue { get; set; }
        /// <summary>
        /// 超上
        /// </summary>
        public decimal OverproofUp { get; set; }
        /// <summary>
        /// 超下
        /// </summary>
        public decimal OverproofDown { get; set; }
        /// <summary>
        /// 行程
        /// </summary>
        public decimal Inch { get; set; }
        /// <summary>
        /// 阀门间隔
        /// </summary>
        public int Interval { get; set; }
        /// <summary>
        /// 实际值---计量结果
        /// </summary>
        public decimal ActualValue { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime { get; set; }
        /// <summary>
        ///  高速运行时间
        /// </summary>
        public int HighSpeedTime { get; set; }
        /// <summary>
        /// 低速运行时间
        /// </summary>
        public int LowSpeedTime { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// Releases nothing and leaves every value as it is. It lets the type satisfy IDisposable,
        /// for example in a using block.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
