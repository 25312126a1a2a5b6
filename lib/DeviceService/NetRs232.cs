/*
 * Reads a serial port and splits the incoming text into lines, raising DataReceived once per
 * non-empty line. Characters collect in buffer across callbacks until a CR or LF arrives, so a
 * line that spans several reads is joined. Nothing arrives until Open is called.
 */
using System;
using System.IO.Ports;
using System.Text;
using DeviceService.NetWork.ReceiveEvent;

namespace DeviceService
{
    /// <summary>
    /// 串口（条码枪）：收到的文字按行（CR/LF 结束）触发 DataReceived。
    /// </summary>
    public class NetRs232
    {
        public event StringDataReceivedHandler DataReceived;

        private readonly SerialPort port;
        private readonly StringBuilder buffer = new StringBuilder();

        public NetRs232(string PortName, int BaudRate, Parity Parity, int DataBits, StopBits StopBits)
        {
            port = new SerialPort(PortName, BaudRate, Parity, DataBits, StopBits);
            port.DataReceived += Port_DataReceived;
        }

        public void Open()
        {
            port.Open();
        }

        /// <summary>
        /// SerialPort raises DataReceived on a secondary thread, so DataReceived handlers run there
        /// too.
        /// </summary>
        private void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            string text = port.ReadExisting();
            foreach (char c in text)
            {
                if (c == '\r' || c == '\n')
                {
                    string line = buffer.ToString();
                    buffer.Clear();
                    // A CR LF pair gives two terminators; the second finds the buffer empty and is
                    // skipped. For example, "ABC\r\n" raises "ABC" once.
                    if (line.Length > 0 && DataReceived != null)
                    {
                        DataReceived(this, line);
                    }
                }
                else
                {
                    buffer.Append(c);
                }
            }
        }
    }
}
