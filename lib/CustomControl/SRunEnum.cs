namespace CustomControl
{
    /// <summary>
    /// 运行按钮(ccSRun)的状态，即各窗体 switch 中出现的名字。ccSRun 按线体给出其中六个(见 StateRule)：
    /// 永宏 ON、Local、OFF、Pause、GoingOnPause00，三菱 InitCompletion、Started、Runing、Pause、Stop，
    /// OPC Start、Running、Reset、Pause、Continued，通讯故障时都为 Fault。
    /// </summary>
    public enum SRunEnum
    {
        /// <summary>自动待机，单击启动</summary>
        ON = 0,
        /// <summary>手动，单击无动作</summary>
        Local = 1,
        /// <summary>就绪，单击复位</summary>
        OFF = 2,
        /// <summary>计量中，单击暂停</summary>
        Pause = 3,
        /// <summary>已暂停，单击继续</summary>
        GoingOnPause00 = 4,
        /// <summary>AutoScaleNews 单击时不查加密狗就启动，ccSRun 不给出</summary>
        GoingOnPause01 = 5,
        /// <summary>尚无状态</summary>
        Empty,
        Ready, AutoEnable, ManualEnable, Run, Stop,
        InitCompletion, Started, Runing, Fault,
        Start, Running, Reset, Continued, End,
        IDEL, WaitReady, Away, Failure,
        RUN, SETTING, PAUSE, STOP, STOPED, INITIAL, READY,
        Interval, Termianting, RC, RP,
        Btn1, Btn2, Btn3, Btn4, True, false1,
        同步, 运行中,
    }
}
