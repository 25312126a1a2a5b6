namespace AutoScale.Model
{
    /// <summary>
    /// LED看板的生产状态
    /// </summary>
    public enum ProductionState
    {
        Start, START, Run, Running, Producting, BATCH, BatchUpt, BeginBatch, CallEnd, Finish, End, END, LEDWriteAuto
    }

    /// <summary>
    /// 自动校秤状态
    /// </summary>
    public enum CalibrateStateEnum
    {
        DisabledCalibrate, 等待开始, 正在校准, 校称完成
    }
}
