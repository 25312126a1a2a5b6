/*
 * One entry of the work-order schedule list. Batch is a string here, unlike the integer batch
 * counters elsewhere, and OrderState is an integer.
 */
namespace MQTTJsonFormat
{
    /// <summary>
    /// 工单调度（主题 WoSchedule，列表）
    /// </summary>
    public class WoSchedule
    {
        public string SerialNo { get; set; }
        public string WorkOrderNo { get; set; }
        public string Batch { get; set; }
        public string FormulaName { get; set; }
        public string FormulaNo { get; set; }
        public int OrderState { get; set; }
    }
}
