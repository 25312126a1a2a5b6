/*
 * Button-state payload made of nine independent flags: the modes (Auto, Manual, Local, Remote),
 * Measurement, Pause, Ready, and the PC and PLC error indicators.
 */
namespace MQTTJsonFormat
{
    /// <summary>
    /// 系统按钮状态（主题 RunButton / RunButtonM）
    /// </summary>
    public class RealTimeSystem
    {
        public bool Auto { get; set; }
        public bool Local { get; set; }
        public bool Manual { get; set; }
        public bool Measurement { get; set; }
        public bool Pause { get; set; }
        public bool PCError { get; set; }
        public bool PLCError { get; set; }
        public bool Ready { get; set; }
        public bool Remote { get; set; }
    }
}
