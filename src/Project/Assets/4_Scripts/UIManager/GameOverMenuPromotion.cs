using UnityEngine;
using IxlaVel.Gaming.Engine;

// The game-over screen's mode groups and cross-promotion icons. Its Facebook page
// button posts "CheckFBPage", which GUtility handles for every scene.
public partial class GameOverMenu
{
    // The screen holds both groups: a single-player game shows the regular one (Replay), multiplayer its result and rematch
    void OnEnable()
    {
        GRRegular.SetActive(!Singleton<GUtility>.Me.CurEMode.IsMultiplyer);
        GRMultiplayer.SetActive(Singleton<GUtility>.Me.CurEMode.IsMultiplyer);
    }

    // Hands each icon place to the ad network; a place it fills is hidden (UnregisterIcons shows them again)
    public void RegisterIcons()
    {
        foreach (GameObject go in PMIntraIcon)
        {
            if (go != null && PluginManager.ShowIntraIcon(go.name))
                go.SetActive(false);
        }
    }
}
