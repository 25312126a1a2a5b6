/*
 * Live mixing payload that pairs each set value from the current process with its actual reading.
 * Current and power have actual values only.
 */
namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 密炼机混炼实时信息（主题 ProcessRealTime）：设定值取当前工艺，实际值取实时参数
    /// </summary>
    public class MixerMonitor
    {
        public decimal SetTemp { get; set; }
        public decimal ActTemp { get; set; }
        public decimal SetPressure { get; set; }
        public decimal ActPressure { get; set; }
        public decimal SetSpeed { get; set; }
        public decimal ActSpeed { get; set; }
        public decimal SetTime { get; set; }
        public decimal ActTime { get; set; }
        public decimal ActCurrent { get; set; }
        public decimal ActPower { get; set; }
    }
}
