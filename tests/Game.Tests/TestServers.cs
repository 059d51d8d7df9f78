using System.IO;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.Headless;

// The stand-in servers started in-process, and the game's local parameters pointed at their ports.
static class TestServers
{
    public static Relay StartRelay()
    {
        var relay = new Relay(0);
        relay.Start();
        return relay;
    }

    // Registers a LocalParameters text whose servers are on these ports (0: left as the file has them).
    public static void UsePorts(int relayPort, int httpPort = 0)
    {
        string text = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "LocalParameters.txt"));
        if (relayPort > 0)
            text = text.Replace("127.0.0.1:5055", "127.0.0.1:" + relayPort);
        if (httpPort > 0)
            text = text.Replace("127.0.0.1:5080", "127.0.0.1:" + httpPort);
        Player.RegisterResource("LocalParameters", new TextAsset(text));
    }

    // Steps frames until done or the seconds pass, at twice the wall clock: the network answers in real time and
    // the game times taps with the wall clock (a tap within 0.1 s of the last is dropped).
    public static bool RunUntil(System.Func<bool> done, float seconds = 10)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (float t = 0; t < seconds; t += 0.05f)
        {
            if (done())
                return true;
            Player.Step(0.05f);
            int ahead = (int)(t * 500 - clock.ElapsedMilliseconds);
            if (ahead > 0)
                Thread.Sleep(ahead);
        }
        return done();
    }
}
