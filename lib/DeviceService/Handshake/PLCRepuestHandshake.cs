/*
 * Tracks the two PLC request signals, Start and Request, and turns their combined state into edge
 * events; it can also poll them and write Receive. Update is the only place state changes. It
 * stores both values, latches signalled so DeviceActionComplete fires once per rise of both, and
 * releases a pending GetRequestOFF once Request is false. Events fire after the lock is released.
 * With the group constructor, a background thread feeds Update from PointIO reads. WriteReceive
 * threads check cycle, which Dispose increments, to abandon writes from an earlier round.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Group = DeviceService.Device.Group;

namespace DeviceService.Handshake
{
    /// <summary>
    /// PLC发起的握手。Start 和 Request 都为真时触发一次 DeviceActionComplete（两者之一变假后才会再触发）；
    /// 调用 GetRequestOFF 后，Request 变假时触发 RequestActionComplete。
    /// 一个参数的构造：Start、Request 由调用方按自己读到的值设定，StartName/RequestName 只是名字。
    /// 五个参数的构造：自己按组内 Title 为 Start、Request 的接点轮询，
    /// ReceiveONAction/ReceiveOFFAction 写组内 Receive 接点，写好后触发 ReceiveActionStart/ReceiveActionComplete。
    /// </summary>
    public class PLCRepuestHandshake
    {
        public delegate void DeviceActionEventArgs(object ActionEventArgs);
        public event DeviceActionEventArgs DeviceActionComplete;
        public event DeviceActionEventArgs RequestActionComplete;
        public event DeviceActionEventArgs ReceiveActionStart;
        public event DeviceActionEventArgs ReceiveActionComplete;

        public string StartName { get; set; }
        public string RequestName { get; set; }

        private readonly object sync = new object();
        /// <summary>
        /// Every read or write of these four fields in Update, GetRequestOFF and Dispose happens
        /// under sync.
        /// </summary>
        private bool start = false, request = false;
        private bool signalled = false, waitRequestOFF = false;
        /// <summary>
        /// Incremented only by Dispose and compared by WriteReceive threads.
        /// </summary>
        private int cycle = 0;
        private readonly Group NotifyGroup;
        private readonly PointIO io;

        /// <summary>
        /// Name 是调用方给的名字，握手本身不用
        /// </summary>
        public PLCRepuestHandshake(string Name)
        {
        }

        public PLCRepuestHandshake(Group NotifyGroup, string Name, string IP, int Port, string StationNo)
        {
            this.NotifyGroup = NotifyGroup;
            io = new PointIO(IP, Port, StationNo);
            // Poll loops for the object's lifetime; only an exception ends it.
            Thread poll = new Thread(Poll);
            poll.IsBackground = true;
            poll.Start();
        }

        /// <summary>
        /// PLC的开始信号
        /// </summary>
        public bool Start
        {
            get { return start; }
            // Setting one signal reruns Update with the other's stored value, so either setter can
            // trigger DeviceActionComplete.
            set { Update(value, request); }
        }

        /// <summary>
        /// PLC的请求信号
        /// </summary>
        public bool Request
        {
            get { return request; }
            set { Update(start, value); }
        }

        /// <summary>
        /// 等PLC撤回请求；已经是假时马上触发 RequestActionComplete
        /// </summary>
        public void GetRequestOFF()
        {
            lock (sync)
            {
                // Update then runs with unchanged signals only to evaluate this flag. The latch
                // raises nothing new, because signalled already matches the state.
                waitRequestOFF = true;
            }
            Update(start, request);
        }

        private void Update(bool newStart, bool newRequest)
        {
            bool fireDevice = false, fireRequest = false;
            lock (sync)
            {
                start = newStart;
                request = newRequest;
                if (start && request)
                {
                    // For example, with (Start, Request) going (1,0) → (1,1) → (1,1) → (0,1) →
                    // (1,1), the event fires at the first and the last (1,1) only.
                    fireDevice = !signalled;
                    signalled = true;
                }
                else
                {
                    signalled = false;
                }
                // The flag is cleared as the event fires, so one GetRequestOFF yields at most one
                // RequestActionComplete.
                if (waitRequestOFF && !request)
                {
                    waitRequestOFF = false;
                    fireRequest = true;
                }
            }
            // 事件在锁外触发：处理方法里常会等待别的应答
            if (fireDevice)
            {
                Raise(DeviceActionComplete, "0");
            }
            if (fireRequest)
            {
                Raise(RequestActionComplete, "0");
            }
        }

        public void ReceiveONAction()
        {
            WriteReceive("1", () => ReceiveActionStart);
        }

        public void ReceiveOFFAction()
        {
            WriteReceive("0", () => ReceiveActionComplete);
        }

        private void WriteReceive(string value, Func<DeviceActionEventArgs> done)
        {
            // cycle is captured when the action is called, not when the thread runs, so a Dispose
            // in between cancels the write.
            int current = cycle;
            Thread worker = new Thread(() =>
            {
                try
                {
                    if (io.Write(Address("Receive"), value, () => cycle == current))
                    {
                        // The event argument is the value written, "1" or "0".
                        Raise(done(), value);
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

        private void Poll()
        {
            try
            {
                string startAddress = Address("Start"), requestAddress = Address("Request");
                while (true)
                {
                    // Each read can block up to ReplyTimeoutMs. If either reply is missing, the
                    // stored state is left as it was, so a lost reply neither sets nor clears a
                    // signal.
                    string s = io.Read(startAddress);
                    string r = io.Read(requestAddress);
                    if (s != null && r != null)
                    {
                        // Only "1" counts as true; any other string sets the signal false.
                        Update(s == "1", r == "1");
                    }
                    Thread.Sleep(PointIO.PollIntervalMs);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        private string Address(string title)
        {
            return NotifyGroup.listDevices.Where(t => t.Title == title).First().IO_Address;
        }

        private void Raise(DeviceActionEventArgs handler, string args)
        {
            if (handler != null)
            {
                handler(args);
            }
        }

        /// <summary>
        /// 结束这一轮：清掉 Start、Request 和等待中的 GetRequestOFF，未写完的 Receive 不再写；
        /// 之后两者再次都为真时又触发 DeviceActionComplete
        /// </summary>
        public void Dispose()
        {
            lock (sync)
            {
                start = false;
                request = false;
                signalled = false;
                waitRequestOFF = false;
                // Incremented under the lock, so a WriteReceive called after this sees the new
                // round.
                cycle++;
            }
        }
    }
}
