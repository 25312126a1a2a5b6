namespace AutoScale.Model.XML
{
    /// <summary>
    /// 工单状态：1 待生产，2 生产中，3 已完成（与工单表 OrderState 一致）
    /// </summary>
    public enum WorkOrder_State
    {
        Suppose = 1,
        InProduce = 2,
        Produced = 3
    }
}
