namespace CustomControl
{
    /// <summary>
    /// 运行按钮(ccSRun)的状态。前六个是 ccSRun 按顺序给出的六种状态，
    /// 其余是各窗体 switch 中出现的名字，ccSRun 不会给出它们。
    /// </summary>
    public enum SRunEnum
    {
        /// <summary>就绪，单击启动</summary>
        ON = 0,
        /// <summary>未就绪/就地，单击无动作</summary>
        Local = 1,
        /// <summary>手动，单击复位</summary>
        OFF = 2,
        /// <summary>运行中，单击暂停</summary>
        Pause = 3,
        /// <summary>已暂停，单击继续</summary>
        GoingOnPause00 = 4,
        /// <summary>PLC/PC 通讯故障</summary>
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
