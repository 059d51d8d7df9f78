// The scenes as the game's scene files held them: each builder creates the objects of one scene.
using UnityEngine;
using UnityEngine.Headless;

public static class Scenes
{
    public static void Register()
    {
        Player.RegisterScene("MainMenu", BuildMainMenu);
    }

    static void BuildMainMenu()
    {
        var spinner = new GameObject("Spinner");
        spinner.AddComponent<RotateScript>().speed = 180;
    }
}
