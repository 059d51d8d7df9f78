// Stand-in for the game's servers: starts, on 127.0.0.1, the web service and ZENVINIA APIs over HTTP and the
// Photon relay, and runs until stopped.  Usage: Server [--http PORT] [--relay PORT]   (5080 and 5055)
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int relayPort = 5055;
            int httpPort = 5080;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--relay":
                        if (i + 1 >= args.Length || !int.TryParse(args[++i], out relayPort))
                            return Usage();
                        break;
                    case "--http":
                        if (i + 1 >= args.Length || !int.TryParse(args[++i], out httpPort))
                            return Usage();
                        break;
                    default:
                        return Usage();
                }
            }

            var relay = new Relay(relayPort);
            relay.Start();
            Console.WriteLine("Photon relay on 127.0.0.1:" + relay.Port);
            var http = new HttpServer(httpPort);
            http.Start();
            Console.WriteLine("Web service and ZENVINIA APIs on http://127.0.0.1:" + http.Port);

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            stop.WaitOne();
            relay.Stop();
            http.Stop();
            return 0;
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: Server [--relay PORT] [--http PORT]");
            return 2;
        }
    }
}
