/*
 * Turns a boolean the caller keeps assigning into change events. The first assignment always
 * raises, even of false, and later ones raise only when the value differs.
 */
namespace DeviceService.Handshake
{
    /// <summary>
    /// 监视一个由调用方读到的信号：DeviceValue 第一次设定和每次改变时触发 DeviceActionComplete("1"/"0")。
    /// </summary>
    public class MonitorDevice
    {
        public delegate void DeviceActionEventArgs(object ActionEventArgs);
        public event DeviceActionEventArgs DeviceActionComplete;

        private readonly object sync = new object();
        /// <summary>
        /// Null means "never set". The getter reports false then, but the first assignment of false
        /// still counts as a change.
        /// </summary>
        private bool? deviceValue = null;

        public MonitorDevice(string Name)
        {
        }

        /// <summary>
        /// 名字（只用来识别）
        /// </summary>
        public string MonitorName { get; set; }

        public bool DeviceValue
        {
            get { return deviceValue == true; }
            set
            {
                // Compare and store under the lock, so two threads setting the same value raise
                // only once. The event is raised outside the lock, so handlers from concurrent
                // changes may run in either order.
                lock (sync)
                {
                    if (deviceValue == value)
                    {
                        return;
                    }
                    deviceValue = value;
                }
                DeviceActionEventArgs handler = DeviceActionComplete;
                if (handler != null)
                {
                    handler(value ? "1" : "0");
                }
            }
        }
    }
}
