// LED看板（LED控制卡）通讯协议，走TCP，控制卡端口 5200，IP 由调用方给（App.config 的 LEDboardIP）。
//
// 报文（UTF-8 文字，一个请求一行，以 "\r\n" 结尾，栏位以 TAB 分开）：
//   命令 \t 编号 \t 宽 \t 高 \t 内容
//   WriteData       : 命令 = CommandCode（BG / CL），编号 = 行号（"01".."05"），宽 = 0（整行），高 = 行高
//   WriteLEDContent : 命令 = TITLE（标题区）或 TEXT（内容区），编号 = 区域 UID，宽/高 = 区域大小
// 控制卡每收到一行就回一行："OK" 为写入成功，其他文字为失败原因。
// 每次 WriteData / WriteLEDContent 连线一次，写完就断开。
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using AutoScale.Model;
using LEDDeviceService.NetWork.ReceiveEvent;
using LEDDeviceServiceEx;

namespace LEDDeviceService
{
    /// <summary>
    /// LED看板写入。两个方法都在调用的线程上同步完成，写完后在同一线程上触发完成事件，
    /// 所以调用方可以在完成事件里接着写下一行。
    /// </summary>
    public class LEDProtocol
    {
        /// <summary>
        /// 控制卡的TCP端口
        /// </summary>
        private const int LEDPort = 5200;

        /// <summary>
        /// 连线和等应答的时间
        /// </summary>
        private const int TimeoutMs = 3000;

        /// <summary>
        /// WriteData 收到控制卡应答时触发，字典为 { 行号, 应答 }。连不上或没有应答时不触发。
        /// </summary>
        public event PLCRespondHandler WriteDataComplete;

        /// <summary>
        /// WriteLEDContent 写完（或写到某个区域失败）时触发
        /// </summary>
        public event LEDWriteDataCompleteHandler LEDWriteDataComplete;

        /// <summary>
        /// WriteLEDContent 从列表的这一项开始写，每写成功一项加一。
        /// 写到一半失败时它停在失败的那一项。
        /// </summary>
        public int WriteStartIndex { get; set; }

        /// <summary>
        /// 写一行文字
        /// </summary>
        /// <param name="IP">控制卡IP</param>
        /// <param name="AreaHeight">行高（点数）</param>
        /// <param name="Content">这一行的文字</param>
        /// <param name="commandCode">CL 标题行 / BG 数据行</param>
        /// <param name="RowNo">行号</param>
        public void WriteData(string IP, int AreaHeight, string Content, CommandCode commandCode, string RowNo)
        {
            // Set only when Send returns. Any exception leaves the method before the event is
            // raised.
            string reply;
            try
            {
                // One connection per call; using closes it even when Send throws.
                using (LEDConnection connection = new LEDConnection(IP))
                {
                    // Width 0 with the row number as the id: CL, "01", height 16 and "ABC" send
                    // "CL\t01\t0\t16\tABC\r\n".
                    reply = connection.Send(commandCode.ToString(), RowNo, 0, AreaHeight, Content);
                }
            }
            catch (Exception ex)
            {
                // A connect timeout (TimeoutException), a read or write timeout, and a closed
                // connection (IOException) all end here.
                Trace.WriteLine("LED " + IP + ":" + LEDPort + " " + ex.Message);
                return;
            }
            // Raised for any reply text, not only "OK", so handlers must check the value
            // themselves.
            WriteDataComplete?.Invoke(this, new Dictionary<string, string>() { { RowNo, reply } });
        }

        /// <summary>
        /// 从 WriteStartIndex 起把每个区域写到控制卡
        /// </summary>
        /// <param name="IP">控制卡IP</param>
        /// <param name="listLEDContent">区域内容</param>
        /// <param name="isTitle">true 写标题区，false 写内容区</param>
        public void WriteLEDContent(string IP, List<LEDContentModel> listLEDContent, bool isTitle)
        {
            // Starts true, so an empty list, or a WriteStartIndex already at Count, reports
            // success once the connection opens.
            bool isSuc = true;
            try
            {
                using (LEDConnection connection = new LEDConnection(IP))
                {
                    // The property itself is the loop counter and moves past an item only after
                    // that item succeeds. With three areas where index 1 fails, it stays 1, so
                    // calling again resumes there. After full success it equals Count and must be
                    // reset before a new list is written.
                    for (; WriteStartIndex < listLEDContent.Count; WriteStartIndex++)
                    {
                        LEDContentModel content = listLEDContent[WriteStartIndex];
                        string reply = connection.Send(isTitle ? "TITLE" : "TEXT", content.UID.ToString(),
                            content.AreaWidth, content.AreaHeight, content.MaterialContent);
                        // Only an exact "OK" counts as success; any other text, in any case, stops
                        // the loop.
                        if (reply != "OK")
                        {
                            Trace.WriteLine("LED " + IP + ":" + LEDPort + " area " + content.UID + " " + reply);
                            isSuc = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("LED " + IP + ":" + LEDPort + " " + ex.Message);
                isSuc = false;
            }
            // Raised once per call, after the connection is closed.
            LEDWriteDataComplete?.Invoke(this, isSuc);
        }

        /// <summary>
        /// 到控制卡的一条连线
        /// </summary>
        private class LEDConnection : IDisposable
        {
            private readonly TcpClient client = new TcpClient();
            private readonly StreamReader reader;
            private readonly StreamWriter writer;

            public LEDConnection(string IP)
            {
                IAsyncResult ar = client.BeginConnect(IP, LEDPort, null, null);
                // Connected is also checked because a refused connection ends the wait without
                // connecting.
                if (!ar.AsyncWaitHandle.WaitOne(TimeoutMs) || !client.Connected)
                {
                    client.Close();
                    throw new TimeoutException("LED board does not answer");
                }
                // EndConnect finishes the asynchronous connect and rethrows its error, if any.
                client.EndConnect(ar);
                NetworkStream stream = client.GetStream();
                // Without these timeouts a silent card could block ReadLine indefinitely; with
                // them, a read or write gives up after 3 s with an IOException.
                stream.ReadTimeout = TimeoutMs;
                stream.WriteTimeout = TimeoutMs;
                // UTF-8 without a byte-order mark, so the first request does not start with BOM
                // bytes.
                reader = new StreamReader(stream, new UTF8Encoding(false));
                writer = new StreamWriter(stream, new UTF8Encoding(false));
                writer.NewLine = "\r\n";
            }

            /// <summary>
            /// 送一行，返回控制卡的应答
            /// </summary>
            public string Send(string command, string no, int width, int height, string content)
            {
                // A tab or line break inside content would be read by the card as a field or
                // request separator.
                writer.WriteLine(command + "\t" + no + "\t" + width + "\t" + height + "\t" + content);
                // StreamWriter buffers, so without Flush the line would stay unsent and ReadLine
                // would wait until the timeout.
                writer.Flush();
                // ReadLine drops the line ending; it returns null once the card has closed the
                // stream.
                string reply = reader.ReadLine();
                if (reply == null)
                {
                    throw new IOException("LED board closed the connection");
                }
                return reply;
            }

            public void Dispose()
            {
                // Closing the client also closes the stream the reader and writer wrap.
                client.Close();
            }
        }
    }
}
