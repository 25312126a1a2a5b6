/*
 * Turns five PLC commands into request frames and each reply into an address-to-value dictionary
 * delivered through an event. Every public method only picks the command code, builds the data
 * field and supplies a reply parser, then calls Send. Send builds the frame with FatekFrame.Build
 * and queues it on the channel returned by FatekChannel.Get(IP, Port). When the reply arrives,
 * Send checks the disposed flag, validates the reply with FatekFrame.ParseReply and runs the
 * parser. It then raises whichever event the complete delegate returns at that moment, so a
 * handler attached after the request but before the reply still fires.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using DeviceService.NetWork.ReceiveEvent;
using DeviceService.Protocol.FatekProtocol;

namespace DeviceService
{
    /// <summary>
    /// 永宏(FATEK) PLC 的 FACON 协议，经以太网模块走TCP。
    /// 每个方法只排入请求就返回；PLC应答后在线程池上触发对应的 ...Complete 事件，
    /// 参数是 地址=>值 的字典（值的写法见 PLCRespondHandler）。没有应答、应答格式或LRC不对、
    /// PLC回报错误时不触发事件，由调用方的等待逻辑重发。
    /// </summary>
    public class FatekProtocolYH : IDisposable
    {
        /// <summary>
        /// Series commands key the dictionary with the addresses produced by FatekAddress.Offset;
        /// mixed commands key it with the caller's strings.
        /// </summary>
        public event PLCRespondHandler ReadSeriesDataComplete;
        public event PLCRespondHandler WriteSeriesDataComplete;
        public event PLCRespondHandler ReadMixedDataComplete;
        public event PLCRespondHandler WriteMixedDataComplete;
        public event PLCRespondHandler LoopBackComplete;

        private bool disposed = false;

        /// <summary>
        /// 接口钩子：不为 null 时，报文不经永宏以太网模块，而交给它换成别家PLC的读写
        /// （参数 IP、端口、FACON请求报文，返回FACON应答报文，null 表示没有应答）。
        /// 三菱(CommType 2)和OPC(CommType 1)线体的引擎（005 Business/CustomMachineEx）在建立时设它。
        /// </summary>
        public static Func<string, int, string, string> Gateway;

        /// <summary>
        /// 读连续点：接点用命令44，暂存器用命令46。返回从 IO_Address 起的 Length 个点。
        /// </summary>
        public void ReadSeriesData(string IP, int Port, string StationNo, CommandCode commandCode, string IO_Address, int Length)
        {
            bool discrete = FatekAddress.IsDiscrete(IO_Address);
            // The data field is the two-digit count followed by the start address. For example,
            // Length 3 from R00100 gives "03R00100".
            Send(IP, Port, StationNo, discrete ? "44" : "46", Count(Length) + IO_Address, () => ReadSeriesDataComplete, data =>
            {
                int width = FatekAddress.Width(IO_Address);
                Dictionary<string, string> pointValue = new Dictionary<string, string>();
                for (int i = 0; i < Length; i++)
                {
                    // Each point takes the next width characters of the reply, and its key
                    // advances by Step. For example, Length 2 from DR00100 with width 8 gives keys
                    // DR00100 and DR00102, holding characters 0–7 and 8–15. A reply shorter than
                    // Length × width throws here; Send catches it, so no event is raised.
                    pointValue.Add(FatekAddress.Offset(IO_Address, i * Step(IO_Address)), data.Substring(i * width, width));
                }
                return pointValue;
            });
        }

        /// <summary>
        /// 写连续点：接点用命令45（值 "0"/"1"），暂存器用命令47（值为十六进制文字）。
        /// 完成事件给出写入的 地址=>值。
        /// </summary>
        public void WriteSeriesData(string IP, int Port, string StationNo, CommandCode commandCode, string IO_Address, string[] Value)
        {
            // The address form comes from the first value only. That one address then decides
            // command 45 or 47, the encoding of every value and the step. An empty Value array
            // throws here, before anything is sent.
            string address = FatekAddress.ForValue(IO_Address, Value[0]);
            StringBuilder data = new StringBuilder(Count(Value.Length) + address);
            Dictionary<string, string> pointValue = new Dictionary<string, string>();
            for (int i = 0; i < Value.Length; i++)
            {
                data.Append(FatekAddress.Data(address, Value[i]));
                // Keys are offsets of the caller's IO_Address, not of the rewritten address, so
                // the completion dictionary matches what the caller passed in.
                pointValue[FatekAddress.Offset(IO_Address, i * Step(address))] = Value[i];
            }
            // The reply's payload is ignored. Once it parses, the dictionary built before sending
            // is what the event receives.
            Send(IP, Port, StationNo, FatekAddress.IsDiscrete(address) ? "45" : "47", data.ToString(), () => WriteSeriesDataComplete, reply => pointValue);
        }

        /// <summary>
        /// 读不连续的多个点（命令48），接点和暂存器可以混在一起。
        /// </summary>
        public void ReadMixedData(string IP, int Port, string StationNo, CommandCode commandCode, string[] IO_Address)
        {
            // All addresses are concatenated after the count. For example, {"M0001","R00100"}
            // gives "02M0001R00100".
            Send(IP, Port, StationNo, "48", Count(IO_Address.Length) + string.Concat(IO_Address), () => ReadMixedDataComplete, data =>
            {
                Dictionary<string, string> pointValue = new Dictionary<string, string>();
                int index = 0;
                foreach (string address in IO_Address)
                {
                    // The reply is consumed in request order, one width per address. A repeated
                    // address keeps only its last slice.
                    int width = FatekAddress.Width(address);
                    pointValue[address] = data.Substring(index, width);
                    index += width;
                }
                return pointValue;
            });
        }

        /// <summary>
        /// 写不连续的多个点（命令49），每行是 { 地址, 值 }。
        /// 完成事件给出每个地址 => 应答的错误码，调用方读第一项，"0" 为成功；
        /// 错误码不是 "0" 的应答不触发事件（见类说明），所以给出的总是 "0"。
        /// </summary>
        public void WriteMixedData(string IP, int Port, string StationNo, CommandCode commandCode, string[,] IO_AddressValue)
        {
            int rows = IO_AddressValue.GetLength(0);
            StringBuilder data = new StringBuilder(Count(rows));
            Dictionary<string, string> pointValue = new Dictionary<string, string>();
            for (int i = 0; i < rows; i++)
            {
                // Each row gets its own address form from its own value, so rows can differ in
                // width and encoding.
                string address = FatekAddress.ForValue(IO_AddressValue[i, 0], IO_AddressValue[i, 1]);
                data.Append(address + FatekAddress.Data(address, IO_AddressValue[i, 1]));
                pointValue[IO_AddressValue[i, 0]] = "0";
            }
            Send(IP, Port, StationNo, "49", data.ToString(), () => WriteMixedDataComplete, reply => pointValue);
        }

        /// <summary>
        /// 回送测试（命令4E）：PLC原样送回 Data 时触发 LoopBackComplete，字典为 { Data, 回送内容 }。
        /// </summary>
        public void LoopBack(string IP, int Port, string StationNo, CommandCode commandCode, string Data)
        {
            Send(IP, Port, StationNo, "4E", Data, () => LoopBackComplete, reply =>
            {
                // A mismatch throws, so Send only traces it and LoopBackComplete is not raised.
                if (reply != Data)
                {
                    throw new FormatException("Fatek loop back returned " + reply + " for " + Data);
                }
                return new Dictionary<string, string>() { { Data, reply } };
            });
        }

        /// <summary>
        /// 之后到达的应答不再触发事件
        /// </summary>
        public void Dispose()
        {
            disposed = true;
        }

        /// <summary>
        /// 点数栏位：两位十六进制（256点写作 00）
        /// </summary>
        private static string Count(int count)
        {
            // For example, 10 gives "0A", and 256 masks to 0 and gives "00".
            return (count & 0xFF).ToString("X2");
        }

        /// <summary>
        /// 32位暂存器一个点占两个地址（DR00100、DR00102…）
        /// </summary>
        private static int Step(string address)
        {
            return FatekAddress.Width(address) == 8 ? 2 : 1;
        }

        private void Send(string IP, int Port, string StationNo, string command, string data, Func<PLCRespondHandler> complete, Func<string, Dictionary<string, string>> result)
        {
            string frame = FatekFrame.Build(StationNo, command, data);
            // The callback runs once per reply. Until then the caller's thread is already free.
            FatekChannel.Get(IP, Port).Send(frame, reply =>
            {
                if (disposed)
                {
                    return;
                }
                Dictionary<string, string> pointValue;
                try
                {
                    // ParseReply checks the reply against the station and command. Any exception,
                    // from it or from the parser, is traced with IP:port and swallowed, so the
                    // caller sees no event and its own wait times out.
                    pointValue = result(FatekFrame.ParseReply(reply, StationNo, command));
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Fatek " + IP + ":" + Port + " " + ex.Message);
                    return;
                }
                // The event is read at reply time through the delegate. With no subscriber, the
                // parsed reply is simply dropped.
                PLCRespondHandler handler = complete();
                if (handler != null)
                {
                    try
                    {
                        handler(this, pointValue);
                    }
                    catch (Exception ex)
                    {
                        // 事件在线程池上执行，处理方法的例外不能带走整个程序
                        Trace.WriteLine(ex);
                    }
                }
            });
        }
    }
}
