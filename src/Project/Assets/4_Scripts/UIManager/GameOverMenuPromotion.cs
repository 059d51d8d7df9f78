using UnityEngine;

// The promotion half of the game-over screen: the cross-promotion icons. Its Facebook page button posts
// "CheckFBPage", which GUtility handles for every scene.
public partial class GameOverMenu
{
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
