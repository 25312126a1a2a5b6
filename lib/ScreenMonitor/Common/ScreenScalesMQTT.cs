/*
 * Large-screen layout settings: a panel count kept as a string, plus one ScreenScalesMQTT per
 * position. Each entry holds a line, the broker address, credentials, format and SubTopic.
 */
using System.Collections.Generic;

namespace ScreenMonitor.Common
{
    /// <summary>
    /// 大屏（WinMonitorMain）的面板布局：num 为面板数 "1"～"4"，scalesMQTTList 按位置给出各面板的产线
    /// </summary>
    public class ScreenScales
    {
        public string num { get; set; }
        public List<ScreenScalesMQTT> scalesMQTTList { get; set; } = new List<ScreenScalesMQTT>();
    }

    public class ScreenScalesMQTT
    {
        public string line { get; set; }
        public string IP { get; set; }
        public int port { get; set; }
        public string uid { get; set; }
        public string pwd { get; set; }
        public string format { get; set; }
        public string SubTopic { get; set; }
    }
}
