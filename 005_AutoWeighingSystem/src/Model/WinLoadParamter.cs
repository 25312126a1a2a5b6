namespace AutoWeighingSystem.Model
{
    /// <summary>
    /// 窗口打开时，手动设置窗口显示的值
    /// </summary>
    public class WinLoadParamter
    {
        /// <summary>
        /// 生产工单号
        /// </summary>
        public string WorkOrderNo { get; set; }
    }
}
