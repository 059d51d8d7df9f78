using UnityEngine;
using IxlaVel.Gaming.Engine;

// The promotion half of the game-over screen: the cross-promotion icons and the Facebook page button.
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

    // Opens the game's Facebook page; the first visit earns the Facebook reward (GAME_REWARD_FACEBOOK)
    public void CheckFBPage(ButtonEventArgs args)
    {
        if (!Singleton<GUtility>.Me.ShowInternetConnection()) return;

        PluginManager.LogEvent("click_facebook_page");
        if (!PluginManager.OpenFacebookPage()) return;

        int amt = 0;
        int.TryParse(Singleton<GUtility>.Me.GetAidemRemoteParameter("GAME_REWARD_FACEBOOK"), out amt);
        if (PluginManager.IsInReview() || amt <= 0 || Singleton<GUtility>.Me.PProgress.IsAppLikedOnFacebook) return;

        Singleton<GUtility>.Me.PProgress.IsAppLikedOnFacebook = true;
        Singleton<GUtility>.Me.AddInCoin(amt);
        Singleton<GUtility>.Me.SavePProgres();
        SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "SetFBBribe"));
    }
}
