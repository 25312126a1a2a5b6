namespace AutoScale.Model.CWS
{
    /// <summary>
    /// 常量枚举
    /// </summary>
    public class EnumConstant
    {
        /// <summary>
        /// 工单状态（与工单表 OrderState 一致：1 待生产，2 生产中，3 完成）
        /// </summary>
        public enum WorkOrderState
        {
            YesWorkOrder = 1,
            Producting = 2,
            Complete = 3
        }
    }
}
