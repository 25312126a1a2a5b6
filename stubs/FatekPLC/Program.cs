// Stand-in for a FATEK PLC: console host for FatekPlcServer.
using System;
using System.Threading;

namespace FatekPLC
{
    internal static class Program
    {
        /// <summary>
        /// FatekPLC.exe [port=500] [station=1]
        /// Commands on standard input: "get ADDRESS", "set ADDRESS VALUE" (bits 0/1, registers in hex).
        /// </summary>
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 500;
            int station = args.Length > 1 ? int.Parse(args[1]) : 1;
            FatekPlcServer plc = new FatekPlcServer(port, station);
            plc.Start();
            Console.WriteLine("Fatek PLC stand-in on 127.0.0.1:" + plc.Port + ", station " + station);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (parts.Length == 2 && parts[0] == "get")
                    {
                        Console.WriteLine(parts[1] + " = " + plc.Get(parts[1]));
                    }
                    else if (parts.Length == 3 && parts[0] == "set")
                    {
                        plc.Set(parts[1], parts[2]);
                        Console.WriteLine(parts[1] + " = " + plc.Get(parts[1]));
                    }
                    else if (parts.Length > 0)
                    {
                        Console.WriteLine("get ADDRESS | set ADDRESS VALUE");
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
