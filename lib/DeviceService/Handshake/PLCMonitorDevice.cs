/*
 * Waits on a background thread until one PLC point reads a given string, then raises
 * DeviceActionComplete with that string. Each DeviceAction increments cycle and starts a thread
 * whose alive check is cycle == its own number. A newer call or Dispose therefore stops older
 * waits before they can fire.
 */
using System;
using System.Diagnostics;
using System.Threading;
using PlcDevice = DeviceService.Device.Device;

namespace DeviceService.Handshake
{
    /// <summary>
    /// 等一个PLC点变成指定值：DeviceAction 开始轮询，读到 PointValue 时触发 DeviceActionComplete(PointValue)。
    /// </summary>
    public class PLCMonitorDevice
    {
        public delegate void DeviceActionEventArgs(object ActionEventArgs);
        public event DeviceActionEventArgs DeviceActionComplete;

        private readonly PlcDevice device;
        /// <summary>
        /// Compared as an exact string with what PointIO.Read returns. For example, "1" does not
        /// match "01".
        /// </summary>
        private readonly string PointValue;
        private readonly PointIO io;
        private int cycle = 0;

        public PLCMonitorDevice(PlcDevice device, string IP, int Port, string StationNo, string PointValue)
        {
            this.device = device;
            this.PointValue = PointValue;
            io = new PointIO(IP, Port, StationNo);
        }

        public void DeviceAction()
        {
            int current = Interlocked.Increment(ref cycle);
            Thread worker = new Thread(() =>
            {
                try
                {
                    // WaitFor returns true only on a match, and false once this wait is
                    // superseded. In that case no event is raised.
                    if (io.WaitFor(device.IO_Address, PointValue, () => cycle == current))
                    {
                        DeviceActionEventArgs handler = DeviceActionComplete;
                        if (handler != null)
                        {
                            // The handler runs on the worker thread. Its exceptions are caught and
                            // traced below.
                            handler(PointValue);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }
            });
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>
        /// 结束正在进行的等待（它不再触发事件）；之后仍可再 DeviceAction
        /// </summary>
        public void Dispose()
        {
            // Any waiting thread sees alive() turn false after its current read and sleep.
            Interlocked.Increment(ref cycle);
        }
    }
}
