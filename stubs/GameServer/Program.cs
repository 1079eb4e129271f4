// Stand-in for the game's server: console entry point. Port: first argument, else env GAME_SERVER_PORT, else 8080.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port;
            if (string.IsNullOrEmpty(setting)) port = 8080;
            else if (!int.TryParse(setting, out port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("bad port: " + setting);
                return 2;
            }
            var server = new Server(port);
            server.Start();
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
