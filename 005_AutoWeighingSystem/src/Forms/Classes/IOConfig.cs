namespace AutoWeighingSystem.Forms.Classes
{
    /// <summary>
    /// 参数表格中的一个 PLC 参数。属性的次序即 ToDataTableTow 的列次序：第 0 列为名称，第 1 列为数值
    /// </summary>
    public class IOConfig
    {
        public string IOName { get; set; }
        public decimal IOValue { get; set; }
        public string IOAddress { get; set; }
        public int Byte { get; set; }
        public int DecimalDigit { get; set; }
        public string Title { get; set; }
    }
}
