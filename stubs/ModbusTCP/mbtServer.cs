// Stand-in for the outside Modbus TCP server library (ModbusTCP.DTC.mbtServer) that 006 calls:
// a Modbus TCP slave (MBAP framing) answering FC 01-04 from RealTimeValueClass, plus the custom
// function code 0x41 that raises CustomFunCodeRefreshWOEvent. App.config ModbusTcpIP / ModbusTcpPort
// choose where it listens (default all addresses, port 502).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ModbusTCP.DTC.DataClass;

namespace ModbusTCP.DTC
{
    public class mbtServer : IDisposable
    {
        public delegate void ParamEventArgs3();
        public event ParamEventArgs3 CustomFunCodeRefreshWOEvent;

        /// <summary>
        /// 0x41 (65) falls in the range the Modbus standard leaves for user-defined function codes;
        /// Handle raises the event for it and sends the request PDU back unchanged as the reply.
        /// </summary>
        public const byte CustomFunCodeRefreshWO = 0x41;

        TcpListener listener;
        readonly List<TcpClient> clients = new List<TcpClient>();

        public void RunSocketServer()
        {
            string ip = ConfigurationManager.AppSettings["ModbusTcpIP"];
            string port = ConfigurationManager.AppSettings["ModbusTcpPort"];
            listener = new TcpListener(string.IsNullOrEmpty(ip) ? IPAddress.Any : IPAddress.Parse(ip),
                string.IsNullOrEmpty(port) ? 502 : int.Parse(port));
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient c = listener.AcceptTcpClient();
                    lock (clients) clients.Add(c);
                    new Thread(() => Serve(c)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // listener stopped
            }
        }

        void Serve(TcpClient c)
        {
            try
            {
                NetworkStream ns = c.GetStream();
                byte[] head = new byte[7];
                // The Modbus TCP standard fixes the protocol identifier (header bytes 2 and 3) at
                // 0, but this stub never checks it; the transaction id, protocol id and unit id
                // are copied into the answer as they came.
                while (ReadFull(ns, head, 7))
                {
                    int len = head[4] << 8 | head[5];
                    byte[] pdu = new byte[len - 1];
                    if (!ReadFull(ns, pdu, pdu.Length)) break;
                    byte[] resp = Handle(pdu);
                    byte[] frame = new byte[7 + resp.Length];
                    Array.Copy(head, frame, 4);
                    frame[4] = (byte)((resp.Length + 1) >> 8);
                    frame[5] = (byte)(resp.Length + 1);
                    frame[6] = head[6];
                    Array.Copy(resp, 0, frame, 7, resp.Length);
                    ns.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                lock (clients) clients.Remove(c);
                c.Close();
            }
        }

        static bool ReadFull(Stream s, byte[] buf, int count)
        {
            int n = 0;
            while (n < count)
            {
                int r = s.Read(buf, n, count - n);
                if (r <= 0) return false;
                n += r;
            }
            return true;
        }

        byte[] Handle(byte[] pdu)
        {
            byte fc = pdu[0];
            if (fc == CustomFunCodeRefreshWO)
            {
                CustomFunCodeRefreshWOEvent?.Invoke();
                return pdu;
            }
            // Every other code gets exception 01 (Illegal Function), so this stub refuses the
            // standard write functions 05, 06, 15 and 16, and no client can change the tables over
            // the network.
            if (fc < 1 || fc > 4 || pdu.Length < 5) return new byte[] { (byte)(fc | 0x80), 1 };
            int start = pdu[1] << 8 | pdu[2], count = pdu[3] << 8 | pdu[4];
            if (count < 1 || count > (fc <= 2 ? 2000 : 125)) return new byte[] { (byte)(fc | 0x80), 3 };
            if (fc <= 2)
            {
                BindingList<IOModel> table = fc == 1 ? RealTimeValueClass.blCoilStatus : RealTimeValueClass.blInputStatus;
                byte[] r = new byte[2 + (count + 7) / 8];
                r[0] = fc;
                r[1] = (byte)(r.Length - 2);
                foreach (IOModel io in table.ToList())
                {
                    int a = int.Parse(io.IOAddress) - start;
                    if (a >= 0 && a < count && io.BitValue) r[2 + a / 8] |= (byte)(1 << (a % 8));
                }
                return r;
            }
            ushort[] regs = Registers(fc == 3 ? RealTimeValueClass.blHoldingReg : RealTimeValueClass.blInputReg, start, count);
            byte[] w = new byte[2 + count * 2];
            w[0] = fc;
            w[1] = (byte)(count * 2);
            for (int i = 0; i < count; i++)
            {
                w[2 + i * 2] = (byte)(regs[i] >> 8);
                w[3 + i * 2] = (byte)regs[i];
            }
            return w;
        }

        /// <summary>
        /// Lays the mapped points over the requested range; unmapped registers read 0.
        /// </summary>
        static ushort[] Registers(BindingList<IOModel> table, int start, int count)
        {
            ushort[] regs = new ushort[count];
            foreach (IOModel io in table.ToList())
            {
                int a = int.Parse(io.IOAddress);
                uint v;
                switch (io.ValueDataType)
                {
                    case DataType.DINT:
                        v = (uint)io.IntValue;
                        break;
                    case DataType.REAL:
                        v = BitConverter.ToUInt32(BitConverter.GetBytes(io.FloatValue), 0);
                        break;
                    case DataType.INT:
                        Put(regs, a - start, (ushort)io.Int16Value);
                        continue;
                    case DataType.BOOL:
                        Put(regs, a - start, (ushort)(io.BitValue ? 1 : 0));
                        continue;
                    case DataType.ASCII:
                        string s = io.StringValue ?? "";
                        Put(regs, a - start, (ushort)((s.Length > 0 ? s[0] & 0xFF : 0) << 8 | (s.Length > 1 ? s[1] & 0xFF : 0)));
                        continue;
                    default:
                        continue;
                }
                Put(regs, a - start, (ushort)(v >> 16));
                Put(regs, a - start + 1, (ushort)v);
            }
            return regs;
        }

        static void Put(ushort[] regs, int i, ushort v)
        {
            if (i >= 0 && i < regs.Length) regs[i] = v;
        }

        public void Dispose()
        {
            if (listener != null) listener.Stop();
            lock (clients)
            {
                foreach (TcpClient c in clients) c.Close();
                clients.Clear();
            }
        }
    }
}
