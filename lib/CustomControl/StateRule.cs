namespace CustomControl
{
    /// <summary>
    /// 各控件由状态得出显示的规则。不用 WPF 类型，控件调用这里。
    /// </summary>
    public static class StateRule
    {
        /// <summary>
        /// ccSRun 的 NormalState：计量中时暂停为 GoingOnPause00，否则 Pause(运行中)；手动为 OFF；
        /// 就绪且非就地为 ON；其余为 Local。
        /// </summary>
        public static SRunEnum GetNormalState(bool ready, bool pause, bool measurement, bool manual, bool mainLocal)
        {
            if (measurement) return pause ? SRunEnum.GoingOnPause00 : SRunEnum.Pause;
            if (manual) return SRunEnum.OFF;
            if (ready && !mainLocal) return SRunEnum.ON;
            return SRunEnum.Local;
        }

        /// <summary>ccSRun 的 RunState：PLC 或 PC 通讯故障时为 GoingOnPause01，否则为 NormalState</summary>
        public static SRunEnum GetRunState(SRunEnum normalState, bool plcError, bool pcError)
        {
            return plcError || pcError ? SRunEnum.GoingOnPause01 : normalState;
        }

        /// <summary>ccSRun 上的文字</summary>
        public static string GetStateText(SRunEnum state)
        {
            switch (state)
            {
                case SRunEnum.ON: return "就绪";
                case SRunEnum.Local: return "未就绪";
                case SRunEnum.OFF: return "手动";
                case SRunEnum.Pause: return "运行中";
                case SRunEnum.GoingOnPause00: return "已暂停";
                case SRunEnum.GoingOnPause01: return "通讯故障";
                default: return state.ToString();
            }
        }

        /// <summary>ccSRun 的底色(颜色名)</summary>
        public static string GetStateColor(SRunEnum state)
        {
            switch (state)
            {
                case SRunEnum.Local: return "White";
                case SRunEnum.OFF: return "Orange";
                case SRunEnum.Pause: return "LimeGreen";
                case SRunEnum.GoingOnPause00: return "Yellow";
                case SRunEnum.GoingOnPause01: return "Red";
                default: return "Gainsboro";
            }
        }

        /// <summary>ccAM 上的文字：true 自动，false 手动</summary>
        public static string GetModeText(bool auto)
        {
            return auto ? "自动" : "手动";
        }

        /// <summary>秤号按控件名：HostScale 1，DeputyScale 2，LiquidScale 3，其他 0。</summary>
        public static int ScaleNoOf(string name)
        {
            switch (name)
            {
                case "HostScale": return 1;
                case "DeputyScale": return 2;
                case "LiquidScale": return 3;
                default: return 0;
            }
        }

        /// <summary>料斗序号：每行 4 个，行 * 4 + 列 + 1</summary>
        public static int HopperIndex(int row, int column) { return row * 4 + column + 1; }

        /// <summary>料斗状态在 DataContext 里的路径，如 BucketSettingNotify_01.BucketSetting</summary>
        public static string HopperPath(int index) { return "BucketSettingNotify_" + index.ToString("00") + ".BucketSetting"; }

        /// <summary>风机序号：每行一个，行 + 1</summary>
        public static int PumpIndex(int row) { return row + 1; }

        /// <summary>风机状态在 DataContext 里的路径，如 BucketSetting_1</summary>
        public static string PumpPath(int index) { return "BucketSetting_" + index; }
    }
}
