// The game-server stand-in as a program: `Server [PORT]` (default: the port of AppConfig's default
// server URL). It serves until it is stopped (Ctrl+C or a termination signal).
using System;
using System.Threading;
using Belsavel.Core.Initialization;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : new Uri(AppConfig.kDefaultServerUrl).Port;
            var server = new GameServer(port);
            server.Start();
            Console.WriteLine("GameServer: listening on http://127.0.0.1:" + port);
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
