using System;
using System.Collections;
using UnityEngine;
using IxlaVel.Gaming.Engine;

// The player's Facebook account: logs in and out through the plugin, keeps PProgress.MyFBInfo in step
// and tells the game (web service, menus) when the player logged in or out.
public class FBService : Singleton<FBService>
{
    public event Action FacebookLoginEvent;
    public event Action<string> FacebookLogoutEvent;

    void Awake()
    {
        Singleton<FBService>.Me = this;
        PluginManager.FacebookLoginEvent += PluginLoginEListner;
        PluginManager.FacebookLogoutEvent += PluginLogoutEListner;

        // The settings' Facebook button
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "FBChange");
    }

    void OnDestroy()
    {
        PluginManager.FacebookLoginEvent -= PluginLoginEListner;
        PluginManager.FacebookLogoutEvent -= PluginLogoutEListner;
    }

    // True when the player plays with a Facebook account, not as a guest
    public bool IsValidFB()
    {
        string id = Singleton<GUtility>.Me.PProgress.MyFBInfo.ID;
        return PluginManager.IsFacebookLoggedIn() && !string.IsNullOrEmpty(id) && !id.StartsWith("G_");
    }

    // Runs on every return to the main menu: resumes the Facebook session of an earlier run, as the SDK does,
    // then starts the web services for a Facebook player (registration, status, coins, challenges)
    public IEnumerator CheckFB()
    {
        if (!PluginManager.IsFacebookLoggedIn() && HasFBAccount())
        {
            PluginManager.FacebookLogin();
            if (!PluginManager.IsFacebookLoggedIn())
            {
                BecomeGuest();
            }
        }

        if (IsValidFB() && Singleton<WebService>.Me != null)
        {
            yield return StartCoroutine(Singleton<WebService>.Me.StartSevices());
        }
    }

    // Multiplayer with Facebook (friend challenges, ZENVINIA) asked by a guest: log in
    public void GetFBMP()
    {
        Login();
    }

    public void InviteFBFriends()
    {
        PluginManager.FacebookInvite();
    }

    private void FBChange()
    {
        if (IsValidFB())
        {
            PluginManager.FacebookLogout();
        }
        else
        {
            Login();
        }
    }

    private void Login()
    {
        if (PluginManager.IsFacebookLoggedIn())
        {
            PluginLoginEListner();
        }
        else
        {
            PluginManager.FacebookLogin();
        }
    }

    private bool HasFBAccount()
    {
        var info = Singleton<GUtility>.Me.PProgress.MyFBInfo;
        return !string.IsNullOrEmpty(info.ID) && !info.ID.StartsWith("G_") && !string.IsNullOrEmpty(info.Token);
    }

    private void PluginLoginEListner()
    {
        var info = Singleton<GUtility>.Me.PProgress.MyFBInfo;
        info.ID = PluginManager.FacebookUserId();
        info.Name = PluginManager.FacebookUserName();
        info.PhotoURL = PluginManager.FacebookPictureURL();
        info.Token = PluginManager.FacebookAccessToken();
        ZENVINIA.PlayerProfile.myNickname = info.Name;
        Singleton<GUtility>.Me.SavePProgres();
        MyDebug.Log("FBService::PluginLoginEListner => Logged in as " + info.ID + " (" + info.Name + ")");

        if (FacebookLoginEvent != null)
            FacebookLoginEvent();
    }

    private void PluginLogoutEListner(string message)
    {
        MyDebug.Log("FBService::PluginLogoutEListner => " + message);
        if (FacebookLogoutEvent != null)
            FacebookLogoutEvent(message);

        // The listeners' web calls still read the Facebook id on their threads: become a guest a frame later
        StartCoroutine(BecomeGuestNextFrame());
    }

    private IEnumerator BecomeGuestNextFrame()
    {
        yield return null;
        if (!PluginManager.IsFacebookLoggedIn())
        {
            BecomeGuest();
        }
    }

    private void BecomeGuest()
    {
        var info = Singleton<GUtility>.Me.PProgress.MyFBInfo;
        info.ID = string.Empty;
        info.Name = string.Empty;
        info.PhotoURL = string.Empty;
        info.Token = string.Empty;
        Singleton<GUtility>.Me.CheckFBIDnName();
    }
}
