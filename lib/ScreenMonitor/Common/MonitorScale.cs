/*
 * Monitor-mode layout settings: a panel count kept as a string, plus one MonitorScale per
 * position. Each MonitorScale gives a line's MQTT broker address and credentials, and the format
 * and SubTopic parts of the topic it subscribes to.
 */
using System.Collections.Generic;

namespace ScreenMonitor.Common
{
    /// <summary>
    /// 监控模式（WinMonitorF）的面板布局：num 为面板数 "1"～"4"，monitorScales 按位置给出各面板的产线
    /// </summary>
    public class MonitorScaleF
    {
        public string num { get; set; }
        public List<MonitorScale> monitorScales { get; set; } = new List<MonitorScale>();
    }

    /// <summary>
    /// 一个面板：产线号与其MQTT服务器，订阅 monitor/{format}/{SubTopic}/{lineNo}/#
    /// </summary>
    public class MonitorScale
    {
        public string lineNo { get; set; }
        public string IP { get; set; }
        public int port { get; set; }
        public string uid { get; set; }
        public string pwd { get; set; }
        public string format { get; set; }
        public string SubTopic { get; set; }
    }
}
