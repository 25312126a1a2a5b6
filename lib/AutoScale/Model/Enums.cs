namespace AutoScale.Model
{
    /// <summary>
    /// LED看板的生产状态
    /// </summary>
    public enum ProductionState
    {
        // The windows name each event differently; the names of one event share the value LEDBoard handles.
        LEDWriteAuto, Start = LEDWriteAuto, START = LEDWriteAuto, Run = LEDWriteAuto, Producting = LEDWriteAuto,
        BeginBatch, BATCH = BeginBatch, BatchUpt = BeginBatch, Running = BeginBatch, CallEnd = BeginBatch,
        Finish, End = Finish, END = Finish
    }

    /// <summary>
    /// 自动校秤状态
    /// </summary>
    public enum CalibrateStateEnum
    {
        DisabledCalibrate, 等待开始, 正在校准, 校称完成
    }
}
