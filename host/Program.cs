// The start: does the part of Unity's player that the scene files and the device did. It builds the scenes,
// runs frames at the wall clock and reads typed commands: click NAME, wait SECONDS, show [NAME], pause, resume, quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.Headless;

public static class Program
{
    const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        string data = "data";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
                data = args[++i];
            else if (args[i] == "--fb-user")
                Facebook.FacebookSignIn.User = args[++i];
        }
        MainMenuScene.ZenviniaDemo = Array.IndexOf(args, "--zenvinia-demo") >= 0;
        Player.DataPath = Path.GetFullPath(data);
        Scenes.Start();

        var commands = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        var clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        while (!Player.QuitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            if (now - last < FrameTime)
            {
                Thread.Sleep(2);
                continue;
            }
            Player.Step((float)Math.Min(now - last, 0.25));
            last = now;
            if (now < waitUntil)
                continue;
            string command;
            if (commands.TryTake(out command))
                waitUntil = now + Execute(command.Trim());
            else if (commands.IsCompleted)
                break;
        }
        Player.Quit();
        return 0;
    }

    // Runs one typed command; returns how many seconds to wait before the next one.
    static double Execute(string command)
    {
        int space = command.IndexOf(' ');
        string verb = space < 0 ? command : command.Substring(0, space);
        string arg = space < 0 ? "" : command.Substring(space + 1).Trim().Trim('"');
        switch (verb)
        {
            case "":
                return 0;
            case "wait":
                double seconds;
                if (double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    return seconds;
                break;
            case "show":
                if (arg == "")
                {
                    Console.WriteLine(Player.Screen());
                    return 0;
                }
                var shown = Player.Find(arg);
                Console.WriteLine(shown != null ? Player.Describe(shown) : "not found: " + arg);
                return 0;
            case "click":
                var clicked = Player.Find(arg);
                if (clicked != null)
                    Player.Click(clicked);
                else if (!Player.ClickGUI(arg))
                    Console.WriteLine("not found: " + arg);
                return 0;
            case "pause":
            case "resume":
                Player.Pause(verb == "pause");
                return 0;
            case "quit":
                Application.Quit();
                return 0;
        }
        Console.WriteLine("commands: click NAME | wait SECONDS | show [NAME] | pause | resume | quit");
        return 0;
    }
}
