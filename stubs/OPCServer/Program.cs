// Stand-in for the OPC server: console host for OpcItemServer.
using System;
using System.Threading;

namespace OPCServer
{
    internal static class Program
    {
        /// <summary>
        /// OPCServer.exe [port=4840] [DeviceSettings.xml]
        /// Commands on standard input: "get NODEID", "set NODEID VALUE".
        /// With a device file, the server is configured with one item per PLC point it names
        /// (M0100 = False, R00100 = 0; a 32-bit point also gets the next R), as the OPC line's engine reads them.
        /// </summary>
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 4840;
            OpcItemServer server = new OpcItemServer(port);
            if (args.Length > 1)
            {
                server.LoadDeviceFile(args[1]);
            }
            server.Start();
            Console.WriteLine("OPC server stand-in on " + server.Url);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2 && parts[0] == "get")
                {
                    Console.WriteLine(parts[1] + " = " + (server.Get(parts[1]) ?? "(none)"));
                }
                else if (parts.Length == 3 && parts[0] == "set")
                {
                    server.Set(parts[1], parts[2]);
                    Console.WriteLine(parts[1] + " = " + server.Get(parts[1]));
                }
                else if (parts.Length > 0)
                {
                    Console.WriteLine("get NODEID | set NODEID VALUE");
                }
            }
            // No console input (started in the background): keep serving.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
