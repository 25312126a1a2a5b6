namespace ELBELOR.Model
{
    /// <summary>
    /// 工序状态，存入 WorkOrderProcessNotify.ProcessState（int）：0 等待，10 执行中（20 完成由机台直接写）
    /// </summary>
    public static class ProcessState
    {
        public const int StepIdle = 0;
        public const int Waiting = 0;
        public const int Working = 10;
        public const int Low = 30;
        public const int HighDischargeReady = 40;
    }
}

namespace ELBELOR.Enum
{
    /// <summary>
    /// 首页工序类型（WorkOrderProcessNotify.Type），10 为密炼排胶
    /// </summary>
    public enum IndexPageProcessType
    {
        排胶 = 10
    }
}
