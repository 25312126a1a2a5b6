/*
 * Payload for the current-production topics: the work order, the formula number and name, and the
 * two batch counters Batch and CurrentBatch.
 */
namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 当前生产（主题 CurrentProduction / CurrentProductionR / CurrentProductionM）
    /// </summary>
    public class CurrentProduction
    {
        public string WorkOrderNo { get; set; }
        public string FormulaNo { get; set; }
        public string FormulaName { get; set; }
        public int Batch { get; set; }
        public int CurrentBatch { get; set; }
    }
}
