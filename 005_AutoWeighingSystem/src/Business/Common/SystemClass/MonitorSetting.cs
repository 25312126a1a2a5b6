/*
 * Loads two monitor panel settings from XML/MonitorSetting.xml under the application directory
 * into shared static fields. The load happens once, when the class is first used.
 */
using ScreenMonitor.Common;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace AutoWeighingSystem.Business.Common.SystemClass
{
    /// <summary>
    /// 监控模式设置，读自程序目录下的 XML/MonitorSetting.xml：
    /// &lt;MonitorSetting&gt;
    ///   &lt;monitorScaleF&gt;&lt;num&gt;2&lt;/num&gt;&lt;monitorScales&gt;
    ///     &lt;MonitorScale&gt;&lt;lineNo&gt;1&lt;/lineNo&gt;&lt;IP&gt;127.0.0.1&lt;/IP&gt;&lt;port&gt;1883&lt;/port&gt;&lt;uid/&gt;&lt;pwd/&gt;&lt;format&gt;json&lt;/format&gt;&lt;SubTopic&gt;M&lt;/SubTopic&gt;&lt;/MonitorScale&gt; ...
    ///   &lt;/monitorScales&gt;&lt;/monitorScaleF&gt;
    ///   &lt;screenScales&gt;&lt;num&gt;1&lt;/num&gt;&lt;scalesMQTTList&gt;&lt;ScreenScalesMQTT&gt;&lt;line&gt;1&lt;/line&gt; ...&lt;/ScreenScalesMQTT&gt;&lt;/scalesMQTTList&gt;&lt;/screenScales&gt;
    /// &lt;/MonitorSetting&gt;
    /// 文件不存在时 num 为空，监控画面不显示面板。
    /// </summary>
    public static class MonitorSetting
    {
        /// <summary>
        /// 监控模式（WinMonitorF）面板设置
        /// </summary>
        public static MonitorScaleF monitorScaleF = new MonitorScaleF();

        /// <summary>
        /// 大屏（WinMonitorMain）面板设置
        /// </summary>
        public static ScreenScales screenScales = new ScreenScales();

        /// <summary>
        /// With no file, the default objects from the field initializers stay in place. A malformed
        /// file makes doc.Load throw, which surfaces as TypeInitializationException on first use of
        /// the class.
        /// </summary>
        static MonitorSetting()
        {
            string file = AppDomain.CurrentDomain.BaseDirectory + "XML/MonitorSetting.xml";
            if (!File.Exists(file)) return;
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            // A missing section yields null and ?? keeps the default, so each section can be
            // absent on its own.
            monitorScaleF = Read<MonitorScaleF>(doc, "monitorScaleF") ?? monitorScaleF;
            screenScales = Read<ScreenScales>(doc, "screenScales") ?? screenScales;
        }

        private static T Read<T>(XmlDocument doc, string name) where T : class
        {
            XmlNode node = doc.DocumentElement.SelectSingleNode(name);
            if (node == null) return null;
            // The root attribute is set to the element name, so a lowercase element such as
            // monitorScaleF deserializes into the type even though it does not match the class
            // name.
            return (T)new XmlSerializer(typeof(T), new XmlRootAttribute(name)).Deserialize(new XmlNodeReader(node));
        }
    }
}
