using System.IO;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the program as the host does: starts it on a data folder, clicks by name and lets time pass.
static class Play
{
    public static string NewData()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid());
    }

    // Starts the program (again) on the data folder, as a launch would, and waits for the first menu.
    public static void Start(string data, string fbUser = null)
    {
        Player.Reset();
        Player.DataPath = data;
        Facebook.FacebookSignIn.User = fbUser;
        Scenes.Start();
        Player.Run(3);
    }

    public static void Click(string name, float wait = 1.5f)
    {
        var target = Player.Find(name);
        Assert.True(target != null, "not found: " + name);
        Player.Click(target);
        Player.Run(wait);
    }

    public static string Text(string name)
    {
        return Player.Find(name).GetComponent<TextMesh>().text;
    }
}
