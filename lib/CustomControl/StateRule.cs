/*
 * Turns line type, status flags, control names and grid positions into the states, texts, colours,
 * numbers and binding paths that the controls show, using no WPF types. StatesOf returns six
 * states per line in a fixed order of cases, and StateTexts and StateColors are read at a state's
 * position in that array, so the three must keep the same order.
 */
using System;

namespace CustomControl
{
    /// <summary>
    /// 各控件由状态得出显示的规则。不用 WPF 类型，控件调用这里。
    /// </summary>
    public static class StateRule
    {
        /// <summary>
        /// 各线体运行按钮的状态，按情形排列：自动待机(单击启动)、手动、就绪(单击复位)、计量中(单击暂停)、已暂停(单击继续)、
        /// 通讯故障(单击无动作)。线体即 CommType，App_Startup 按它打开窗体：1 OPCWindow，2 MitsubishiWindow，其余 AutoScaleNews。
        /// </summary>
        private static SRunEnum[] StatesOf(string commType)
        {
            // Any other value, null included, falls to default.
            switch (commType)
            {
                case "1": return new[] { SRunEnum.Start, SRunEnum.Running, SRunEnum.Reset, SRunEnum.Pause, SRunEnum.Continued, SRunEnum.Fault };
                case "2": return new[] { SRunEnum.InitCompletion, SRunEnum.Started, SRunEnum.Runing, SRunEnum.Pause, SRunEnum.Stop, SRunEnum.Fault };
                default: return new[] { SRunEnum.ON, SRunEnum.Local, SRunEnum.OFF, SRunEnum.Pause, SRunEnum.GoingOnPause00, SRunEnum.Fault };
            }
        }

        /// <summary>
        /// Entry i here and in StateColors belongs to position i of every StatesOf array; the
        /// colours are names that ccSRun parses with ColorConverter.
        /// </summary>
        private static readonly string[] StateTexts = { "自动", "手动", "就绪", "运行中", "已暂停", "通讯故障" };
        private static readonly string[] StateColors = { "Gainsboro", "Orange", "White", "LimeGreen", "Yellow", "Red" };

        /// <summary>
        /// ccSRun 的 RunState，normalState 为不计通讯故障的状态。情形的先后如 SystemParams.GetSmallSystem：
        /// 暂停、计量中、就绪、自动，其余为手动；PLC 或 PC 通讯故障时为 Fault，各窗体单击 Fault 都不启动。
        /// </summary>
        public static SRunEnum GetRunState(string commType, bool ready, bool pause, bool measurement, bool auto, bool plcError, bool pcError, out SRunEnum normalState)
        {
            SRunEnum[] states = StatesOf(commType);
            // Flags are tested in priority order pause, measurement, ready, auto, else manual at
            // position 1; e.g. measurement and ready both true gives position 3.
            normalState = states[pause ? 4 : measurement ? 3 : ready ? 2 : auto ? 0 : 1];
            // Either error gives position 5, while normalState keeps the underlying state.
            return plcError || pcError ? states[5] : normalState;
        }

        /// <summary>ccSRun 上的文字</summary>
        public static string GetStateText(string commType, SRunEnum state)
        {
            // state must be in this line's array; otherwise IndexOf returns -1 and indexing
            // throws. Pause sits at position 3 in all three arrays.
            return StateTexts[Array.IndexOf(StatesOf(commType), state)];
        }

        /// <summary>ccSRun 的底色(颜色名)</summary>
        public static string GetStateColor(string commType, SRunEnum state)
        {
            return StateColors[Array.IndexOf(StatesOf(commType), state)];
        }

        /// <summary>ccAM 上的文字：true 自动，false 手动</summary>
        public static string GetModeText(bool auto)
        {
            return auto ? "自动" : "手动";
        }

        /// <summary>秤号按控件名：HostScale 1，DeputyScale 2，LiquidScale 3，其他 0。</summary>
        public static int ScaleNoOf(string name)
        {
            // Exact, case-sensitive match; an unnamed control gets 0.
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
