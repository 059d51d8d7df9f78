// The scenes as the game's scene files held them: each builder creates the objects of one scene.
using IxlaVel.Gaming.Engine;
using UnityEngine.Headless;

public static class Scenes
{
    public static void Register()
    {
        Player.RegisterScene("MainMenu", MainMenuScene.Build);
        Player.RegisterScene("GamePlay", GamePlayScene.Build);
        ZenviniaObjects.Register();
        Player.StatusLine = () => "layer: " + GameEngine.CurrentLayer;
    }

    // What the player does on launch: the persistent managers, then the first scene.
    public static void Start()
    {
        Register();
        GarviZoTranslator.Translator.UseLanguage(GarviZoTranslator.Translator.DefaultLanguage);
        Persistent.Build();
        Player.LoadScene("MainMenu");
    }
}
