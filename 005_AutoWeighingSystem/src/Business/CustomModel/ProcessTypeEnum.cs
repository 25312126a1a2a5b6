namespace AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 混炼工艺类型（WorkOrderProcessNotify.Type）：1 胶料，2、3 主磅，4 到 10 不需秤动作的工艺
    /// </summary>
    public enum ProcessTypeEnum
    {
        Rubber = 1,
        Former = 2,
        Middle = 3,
        Additive = 4,
        DispatchDelay = 5,
        DispatchWork = 6,
        LoopReturn = 7,
        SerialNumber = 8,
        SectionReturn = 9,
        End = 10
    }

    /// <summary>
    /// 工单状态（与工单表 OrderState 一致：1 待生产，2 生产中，3 完成）
    /// </summary>
    public enum WorkOrderStateEnum
    {
        ISSUED = 1,
        DISPOSE = 1,
        RUN = 2,
        RUNNING = 2,
        STOP = 3,
        FINISH = 3
    }
}
