// Stand-in for the LED board: console host for LEDBoardServer.
using System;
using System.Threading;

namespace LEDBoard
{
    internal static class Program
    {
        /// <summary>
        /// LEDBoard.exe [port=5200]
        /// Prints every area or row written to it. "show" on standard input lists what it shows now.
        /// </summary>
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5200;
            LEDBoardServer board = new LEDBoardServer(port);
            board.Shown = Console.WriteLine;
            board.Start();
            Console.WriteLine("LED board stand-in on 127.0.0.1:" + port);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "show")
                {
                    lock (board.Content)
                    {
                        foreach (var place in board.Content)
                        {
                            Console.WriteLine(place.Key + " = " + place.Value);
                        }
                    }
                }
            }
            // No console input (started in the background): keep serving.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
