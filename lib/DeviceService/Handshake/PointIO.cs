/*
 * Wraps one FatekProtocol per handshake object and turns its events into blocking calls. OnReply
 * runs on the reply thread: it copies every address-value pair into replies and wakes the waiters.
 * AwaitReply runs on the caller's thread: it waits on the same lock until its address appears or
 * ReplyTimeoutMs passes, then removes the entry. Forget clears a leftover entry before each
 * request, so an older reply is not taken as the answer to the new one.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace DeviceService.Handshake
{
    /// <summary>
    /// 握手类用的单点读写：发出请求后等这个地址的应答，没等到就重发，直到 alive() 为假。
    /// </summary>
    internal class PointIO
    {
        /// <summary>
        /// Static, so changing either value affects every PointIO and every handshake class at
        /// once.
        /// </summary>
        internal static int ReplyTimeoutMs = 3000;
        internal static int PollIntervalMs = 500;

        private readonly FatekProtocol fp = new FatekProtocol();
        /// <summary>
        /// Also serves as the lock and the monitor for Wait/PulseAll.
        /// </summary>
        private readonly Dictionary<string, string> replies = new Dictionary<string, string>();
        private readonly string IP;
        private readonly int Port;
        private readonly string StationNo;

        public PointIO(string IP, int Port, string StationNo)
        {
            this.IP = IP;
            this.Port = Port;
            this.StationNo = StationNo;
            fp.ReadSeriesDataComplete += OnReply;
            fp.WriteSeriesDataComplete += OnReply;
        }

        private void OnReply(object sender, Dictionary<string, string> pointValue)
        {
            lock (replies)
            {
                foreach (KeyValuePair<string, string> kv in pointValue)
                {
                    replies[kv.Key] = kv.Value;
                }
                // PulseAll wakes every waiter, and each rechecks its own address.
                Monitor.PulseAll(replies);
            }
        }

        private string AwaitReply(string address)
        {
            lock (replies)
            {
                // The deadline is fixed once, so wake-ups for other addresses do not extend the
                // wait. For example, a wake-up at 1200 ms leaves 1800 ms.
                DateTime deadline = DateTime.Now.AddMilliseconds(ReplyTimeoutMs);
                string value;
                while (!replies.TryGetValue(address, out value))
                {
                    int left = (int)(deadline - DateTime.Now).TotalMilliseconds;
                    if (left <= 0)
                    {
                        return null;
                    }
                    Monitor.Wait(replies, left);
                }
                // Removed, so the next call needs a fresh reply.
                replies.Remove(address);
                return value;
            }
        }

        private void Forget(string address)
        {
            lock (replies)
            {
                replies.Remove(address);
            }
        }

        /// <summary>
        /// 写一个接点，直到PLC确认
        /// </summary>
        public bool Write(string address, string value, Func<bool> alive)
        {
            while (alive())
            {
                Forget(address);
                fp.WriteSeriesData(IP, Port, StationNo, CommandCode.WRITE_MANY_COIL, address, new string[] { value });
                // The write completion echoes the value sent, so this confirms that a reply for
                // this address arrived. A timeout (null) resends at once, with no pause between
                // attempts.
                if (AwaitReply(address) == value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 读一个点一次，没有应答时为 null
        /// </summary>
        public string Read(string address)
        {
            Forget(address);
            fp.ReadSeriesData(IP, Port, StationNo, CommandCode.READ_CONTACT, address, 1);
            return AwaitReply(address);
        }

        /// <summary>
        /// 反复读一个点，直到读到 value
        /// </summary>
        public bool WaitFor(string address, string value, Func<bool> alive)
        {
            while (alive())
            {
                // A timeout (null) counts as a mismatch. One miss can therefore cost up to
                // ReplyTimeoutMs plus PollIntervalMs before alive() is checked again.
                if (Read(address) == value)
                {
                    return true;
                }
                Thread.Sleep(PollIntervalMs);
            }
            return false;
        }
    }
}
