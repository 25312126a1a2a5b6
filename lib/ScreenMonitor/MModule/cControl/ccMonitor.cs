/*
 * A WPF panel that shows the latest MQTT payload for each topic under one production line's
 * prefix. The constructor builds a title and a scrolling list in code. On Loaded, the panel reads
 * its properties, creates one ICClient and subscribes to the prefix followed by #. Each message is
 * passed to the UI thread and written to a row keyed by the topic text after the prefix. The
 * subclasses only add properties.
 */
using ICMQTT;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    /// <summary>
    /// 产线监控面板：加载后连接该产线的MQTT服务器（断线自动重连），订阅 monitor/{format}/{SubTopic}/{LineNo}/#，
    /// 例如 monitor/json/M/1/#，按主题逐行显示最新收到的内容。
    /// </summary>
    public class ccMonitor : UserControl
    {
        public int LineNo { get; set; }
        public string IP { get; set; }
        public int port { get; set; }
        public string uid { get; set; }
        public string pwd { get; set; }
        public string format { get; set; }
        public string SubTopic { get; set; }

        private ICClient client;
        private readonly TextBlock tbTitle = new TextBlock { FontSize = 28, FontWeight = FontWeights.Bold, Margin = new Thickness(8) };
        private readonly StackPanel spTopics = new StackPanel { Margin = new Thickness(8) };
        private readonly Dictionary<string, TextBlock> topicValues = new Dictionary<string, TextBlock>();

        public ccMonitor()
        {
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(tbTitle, Dock.Top);
            panel.Children.Add(tbTitle);
            panel.Children.Add(new ScrollViewer { Content = spTopics });
            Content = panel;
            Loaded += ccMonitor_Loaded;
        }

        private void ccMonitor_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the panel re-enters the visual tree; this guard keeps a
            // single client and subscription. Set the properties before the first load.
            if (client != null) return;
            tbTitle.Text = "Line " + LineNo;
            // With format json, SubTopic M and LineNo 1, the prefix is monitor/json/M/1/.
            string prefix = string.Format("monitor/{0}/{1}/{2}/", format, SubTopic, LineNo);
            client = new ICClient(new ClientOptions() { clientId = Guid.NewGuid().ToString(), IP = IP, port = port, uid = uid, pwd = pwd });
            // Messages arrive off the UI thread, so they are posted to the Dispatcher.
            // monitor/json/M/1/Alarm shows as Alarm; a topic outside the prefix keeps its full
            // name.
            client.MessageReceived += (topic, payload) => Dispatcher.BeginInvoke(new Action(() => ShowMessage(topic.StartsWith(prefix) ? topic.Substring(prefix.Length) : topic, payload)));
            client.Subscribe(prefix + "#");
        }

        private void ShowMessage(string name, string payload)
        {
            TextBlock tb;
            // Adds one row per name, in order of first arrival. Later messages overwrite that row,
            // so only the latest payload shows.
            if (!topicValues.TryGetValue(name, out tb))
            {
                tb = new TextBlock { FontSize = 16, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 2, 0, 2) };
                topicValues.Add(name, tb);
                spTopics.Children.Add(tb);
            }
            tb.Text = name + "  " + payload;
        }
    }

    /// <summary>
    /// 监控模式面板（单屏、四分屏）
    /// </summary>
    public class ccMonitorScales : ccMonitor
    {
        public Common.MonitorScale MonitorScale { get; set; }
    }

    /// <summary>
    /// 监控模式面板（两、三列并排）
    /// </summary>
    public class ccMonitorScalesT : ccMonitor
    {
        public Common.MonitorScale MonitorScale { get; set; }
    }

    /// <summary>
    /// 大屏面板（横）
    /// </summary>
    public class ccMonitorMainH : ccMonitor
    {
        public string LineNoStr { get; set; }
    }

    /// <summary>
    /// 大屏面板（竖）
    /// </summary>
    public class ccMonitorMainV : ccMonitor
    {
        public string LineNoStr { get; set; }
    }
}
