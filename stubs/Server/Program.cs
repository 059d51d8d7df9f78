// Stand-in for the game's servers: starts the Photon relay stand-in on 127.0.0.1 and runs until stopped.
// Usage: Server [--relay PORT] [--http PORT]   (relay 5055; --http is taken for the web APIs that follow)
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int relayPort = 5055;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--relay":
                        if (i + 1 >= args.Length || !int.TryParse(args[++i], out relayPort))
                            return Usage();
                        break;
                    case "--http":
                        int httpPort;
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

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            stop.WaitOne();
            relay.Stop();
            return 0;
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: Server [--relay PORT] [--http PORT]");
            return 2;
        }
    }
}
