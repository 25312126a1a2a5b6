namespace AutoScale.BLL
{
    /// <summary>
    /// 工单状态（与工单表 OrderState 一致）
    /// </summary>
    public enum OrderState
    {
        PENDING = 1,
        RUN = 2,
        FINISH = 3
    }
}
