// Stand-in for a Mitsubishi PLC (MC protocol 3E binary over TCP): console host for McPlcServer.
using System;
using System.Threading;

namespace MitsubishiPLC
{
    internal static class Program
    {
        /// <summary>
        /// MitsubishiPLC.exe [port=5002]
        /// Commands on standard input: "get D100", "set D100 1234", "get M10", "set M10 1".
        /// </summary>
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5002;
            McPlcServer plc = new McPlcServer(port);
            plc.Start();
            Console.WriteLine("Mitsubishi PLC stand-in (MC 3E binary) on 127.0.0.1:" + plc.Port);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    // This console can read or set only D registers and M relays, although a real
                    // Mitsubishi PLC also has other devices such as X inputs and Y outputs.
                    if ((parts.Length == 2 && parts[0] == "get") || (parts.Length == 3 && parts[0] == "set"))
                    {
                        char kind = char.ToUpperInvariant(parts[1][0]);
                        int no = int.Parse(parts[1].Substring(1));
                        if (kind == 'D')
                        {
                            if (parts.Length == 3) plc.SetD(no, short.Parse(parts[2]));
                            Console.WriteLine(parts[1] + " = " + plc.GetD(no));
                        }
                        else if (kind == 'M')
                        {
                            if (parts.Length == 3) plc.SetM(no, parts[2] == "1");
                            Console.WriteLine(parts[1] + " = " + (plc.GetM(no) ? 1 : 0));
                        }
                        else
                        {
                            Console.WriteLine("D or M only");
                        }
                    }
                    else if (parts.Length > 0)
                    {
                        Console.WriteLine("get D100 | set D100 VALUE | get M10 | set M10 0/1");
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            // No console input (started in the background): keep serving.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
