// Stand-in for the Allergenius server (see Server.cs): refuses every request as unlicensed (401).
// Start: mono AllergeniusServer.exe [port]   (default 5080, bound to 127.0.0.1)
using System;
using System.Threading;

namespace AllergeniusServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            new Server(port).Start();
            Console.WriteLine($"Allergenius server stand-in on http://127.0.0.1:{port}/ (refuses every request)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
