/*
 * Runs the PC-side handshake on a new background thread for each DeviceAction, using PointIO for
 * every read and write. The counter cycle identifies the current run. DeviceAction and Dispose
 * both increment it, and each thread's alive check compares it with the number the thread started
 * with. An older thread therefore stops at its next retry and never raises.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Group = DeviceService.Device.Group;

namespace DeviceService.Handshake
{
    /// <summary>
    /// PC发起的握手。组内按 Title 找 Start、Request、Receive、Complete 四个接点，DeviceAction 依次执行：
    /// Start ON，Request ON，等 Receive 为1，Request OFF，等 Complete 为0，Start OFF，然后 DeviceActionComplete("0")。
    /// 组不存在或不足四个设备时立即 DeviceActionComplete("1")，什么都不发。
    /// 写入没有确认就重发，读到的值不对就再读，直到完成、下一次 DeviceAction 或 Dispose。
    /// </summary>
    public class PCRequestHandshake
    {
        public delegate void DeviceActionEventArgs(object ActionEventArgs);
        public event DeviceActionEventArgs DeviceActionComplete;

        private readonly Group NotifyGroup;
        private readonly PointIO io;
        private int cycle = 0;

        public PCRequestHandshake(Group NotifyGroup, string Name, string IP, int Port, string StationNo)
        {
            this.NotifyGroup = NotifyGroup;
            io = new PointIO(IP, Port, StationNo);
        }

        public void DeviceAction()
        {
            // This raise happens on the calling thread before returning. cycle is left untouched,
            // so a run already in progress continues.
            if (NotifyGroup == null || NotifyGroup.listDevices == null || NotifyGroup.listDevices.Count < 4)
            {
                Raise("1");
                return;
            }
            // Interlocked gives concurrent callers distinct numbers. For example, with cycle at 4,
            // a call starts run 5; a second call makes it 6, and run 5's alive() turns false.
            int current = Interlocked.Increment(ref cycle);
            Thread worker = new Thread(() => Run(current));
            worker.IsBackground = true;
            worker.Start();
        }

        private void Run(int current)
        {
            try
            {
                Func<bool> alive = () => cycle == current;
                // All four addresses are resolved before any write, so a group missing one of the
                // titles sends nothing.
                string start = Address("Start"), request = Address("Request"), receive = Address("Receive"), complete = Address("Complete");
                // Each step runs only if the previous one succeeded. The final alive() makes a run
                // superseded just after writing Start OFF stay silent.
                if (io.Write(start, "1", alive)
                    && io.Write(request, "1", alive)
                    && io.WaitFor(receive, "1", alive)
                    && io.Write(request, "0", alive)
                    && io.WaitFor(complete, "0", alive)
                    && io.Write(start, "0", alive)
                    && alive())
                {
                    Raise("0");
                }
            }
            catch (Exception ex)
            {
                // 组里缺少 Start/Request/Receive/Complete 之一，或事件处理出错
                Trace.WriteLine(ex);
            }
        }

        private string Address(string title)
        {
            // Takes the first device with that title; later duplicates are ignored.
            return NotifyGroup.listDevices.Where(t => t.Title == title).First().IO_Address;
        }

        private void Raise(string args)
        {
            DeviceActionEventArgs handler = DeviceActionComplete;
            if (handler != null)
            {
                handler(args);
            }
        }

        /// <summary>
        /// 结束正在进行的握手（它不再触发事件）；之后仍可再 DeviceAction
        /// </summary>
        public void Dispose()
        {
            // A running thread notices only after its current PointIO call returns. That can be up
            // to ReplyTimeoutMs, plus PollIntervalMs while waiting.
            Interlocked.Increment(ref cycle);
        }
    }
}
