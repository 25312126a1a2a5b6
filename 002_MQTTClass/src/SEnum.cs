namespace MQTTClass
{
    /// <summary>
    /// 秤执行状态
    /// </summary>
    public enum ScaleStateEnum : int
    {
        /// <summary>
        /// 未执行--自动(默认)
        /// </summary>
        Default = 0,
        /// <summary>
        /// 等待计量
        /// </summary>
        WaitMetering = 1,
        /// <summary>
        /// 正在计量
        /// </summary>
        Metering = 2,
        /// <summary>
        /// 计量完成
        /// </summary>
        MeteringComplete = 3,
        /// <summary>
        /// 等待卸料
        /// </summary>
        WaitDischarging = 4,
        /// <summary>
        /// 卸料完成
        /// </summary>
        DischargingComplete = 5,
    }
    /// <summary>
    /// 工单执行状态
    /// </summary>
    public enum WorkOrderStateEnum : int
    {
        /// <summary>
        /// 等待计量
        /// </summary>
        AwaitProducted = 1,
        /// <summary>
        /// 正在计量
        /// </summary>
        InTheMeasurement = 2,
        /// <summary>
        /// 计量完成
        /// </summary>
        MeteringComplete = 3,
        /// <summary>
        /// 等待卸料
        /// </summary>
        AwaitDischarged = 4,
        /// <summary>
        /// 卸料完成
        /// </summary>
        DischargedComplete = 5,
    }

    /// <summary>
    /// The numbers do not follow GetSmallSystem's priority, since Auto ranks above Manual but has
    /// the lower value. Do not compare these values numerically to rank states.
    /// </summary>
    public enum SRunEnum : int
    {
        /// <summary>
         /// 自动
         /// </summary>
        Auto = 0,
        /// <summary>
        /// 手动
        /// </summary>
        Manual = 1,
        /// <summary>
        /// 就绪
        /// </summary>
        Ready = 2,
        /// <summary>
        /// 运行
        /// </summary>
        Running = 3,
        /// <summary>
        /// 暂停
        /// </summary>
        Pause = 4,
        /// <summary>
        /// 错误
        /// </summary>
        Error = 5
    }
}
