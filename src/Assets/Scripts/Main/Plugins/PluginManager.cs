using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The game's bridge to the native plugins: Facebook, ads, analytics, the app store, parameters and
// the platform services. Results that come back later are raised as events.
public static class PluginManager
{
    public static event Action FacebookLoginEvent;
    public static event Action<string> FacebookLogoutEvent;
    public static event Action<string> InAppSucessEvent;
    public static event Action<string> InAppFailEvent;
    public static event Action<int> VideoForCoinEvent;

    #region Parameters

    // Settings of this build, from Resources/LocalParameters.txt ("KEY=value" lines).
    public static string GetLocalParameter(string key)
    {
        Dictionary<string, string> parameters = ReadParameters("LocalParameters");
        string value;
        return parameters.TryGetValue(key, out value) ? value : string.Empty;
    }

    // Parameters the configuration service would send; their defaults live beside the local ones.
    public static string GetRemoteParameter(string key)
    {
        return GetLocalParameter(key);
    }

    private static Dictionary<string, string> ReadParameters(string assetName)
    {
        var table = new Dictionary<string, string>();
        TextAsset asset = Resources.Load<TextAsset>(assetName);
        if (asset == null || string.IsNullOrEmpty(asset.text))
        {
            MyDebug.LogWarning("PluginManager::ReadParameters => " + assetName + " not found");
            return table;
        }
        foreach (string raw in asset.text.Split('\n'))
        {
            string line = raw.Trim();
            int eq = line.IndexOf('=');
            if (line.Length == 0 || line.StartsWith("#") || eq <= 0)
                continue;
            table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
        return table;
    }

    public static bool IsInReview()
    {
        return GetRemoteParameter("GAME_IN_REVIEW").ToUpper().Equals("TRUE");
    }

    public static string GetDeviceLocalization()
    {
        if (string.IsNullOrEmpty(CultureInfo.CurrentCulture.Name))
            return string.Empty;
        return RegionInfo.CurrentRegion.TwoLetterISORegionName;
    }

    #endregion

    #region Analytics

    public static void LogEvent(string eventName)
    {
        Analytics.EventLog.LogEvent(eventName);
    }

    public static void SetGameState(PMGameState state)
    {
        Ads.AdNetwork.SetGameState(state.ToString());
    }

    #endregion

    #region Ads

    public static void ShowBannerWithVariant(string variant, BannerPosition position)
    {
        Ads.AdNetwork.ShowBanner(variant, position.ToString());
    }

    public static void HideBanner()
    {
        Ads.AdNetwork.HideBanner();
    }

    public static void ShowInterstitialWithVariant(string variant)
    {
        Ads.AdNetwork.ShowInterstitial(variant);
    }

    // Interstitials are loaded ahead of showing
    public static void CacheInterstitial()
    {
        Ads.AdNetwork.CacheInterstitial();
    }

    public static bool IsMoreGamesAvailable()
    {
        return Ads.AdNetwork.IsMoreGamesAvailable();
    }

    public static bool IsVideoAvailable()
    {
        return Ads.AdNetwork.IsVideoAvailable();
    }

    // A video watched to the end earns the coins of the GAME_REWARD_VIDEO parameter
    public static void ShowVideoForCoin(string placement)
    {
        Ads.AdNetwork.ShowVideo(placement, watched =>
        {
            MyDebug.Log("PluginManager::ShowVideoForCoin => " + placement + (watched ? " watched" : " not watched"));
            int reward;
            int.TryParse(GetRemoteParameter("GAME_REWARD_VIDEO"), out reward);
            if (watched && VideoForCoinEvent != null)
                VideoForCoinEvent(reward);
        });
    }

    // Places a cross-promotion icon at the named place; false when the ad network has none.
    public static bool ShowIntraIcon(string placement)
    {
        return Ads.AdNetwork.ShowIcon(placement);
    }

    #endregion

    #region Store

    public static void BuyInapp(string inAppID)
    {
        Billing.Store.Buy(inAppID, (id, purchased) =>
        {
            if (purchased)
            {
                if (InAppSucessEvent != null)
                    InAppSucessEvent(id);
            }
            else
            {
                if (InAppFailEvent != null)
                    InAppFailEvent(id);
            }
        });
    }

    public static void GetRewardForCode()
    {
        Device.DeviceServices.NotAvailable("redeem code");
    }

    #endregion

    #region Platform services

    public static void AskForReview()
    {
        Device.DeviceServices.NotAvailable("store review");
    }

    // The platform leaderboards (1 Classic, 2 Challenge)
    public static void ReportScore(int score, int board)
    {
        Device.DeviceServices.NotAvailable("leaderboard " + board + " (score " + score + ")");
    }

    #endregion

    #region Facebook

    public static bool IsFacebookLoggedIn()
    {
        return Facebook.FacebookSignIn.IsLoggedIn;
    }

    public static string FacebookUserId()
    {
        return Facebook.FacebookSignIn.IsLoggedIn ? Facebook.FacebookSignIn.UserId : string.Empty;
    }

    public static string FacebookUserName()
    {
        return Facebook.FacebookSignIn.IsLoggedIn ? Facebook.FacebookSignIn.UserName : string.Empty;
    }

    public static string FacebookAccessToken()
    {
        return Facebook.FacebookSignIn.IsLoggedIn ? Facebook.FacebookSignIn.AccessToken : string.Empty;
    }

    public static string FacebookPictureURL()
    {
        return Facebook.FacebookSignIn.IsLoggedIn ? Facebook.FacebookSignIn.PictureUrl : string.Empty;
    }

    public static void FacebookLogin()
    {
        if (Facebook.FacebookSignIn.IsLoggedIn)
            return;
        Facebook.FacebookSignIn.PictureServer = GetLocalParameter("FACEBOOK_PICTURE_SERVER");
        string error;
        if (Facebook.FacebookSignIn.Login(out error))
        {
            MyDebug.Log("PluginManager::FacebookLogin => logged in as " + Facebook.FacebookSignIn.UserId);
            if (FacebookLoginEvent != null)
                FacebookLoginEvent();
        }
        else
        {
            MyDebug.Log("PluginManager::FacebookLogin => " + error);
        }
    }

    public static void FacebookLogout()
    {
        if (!Facebook.FacebookSignIn.IsLoggedIn)
            return;
        Facebook.FacebookSignIn.Logout();
        if (FacebookLogoutEvent != null)
            FacebookLogoutEvent("Logged out");
    }

    public static void FacebookInvite()
    {
        Device.DeviceServices.NotAvailable("Facebook app invites");
    }

    // Opens the game's page named by a local parameter (FACEBOOK_PAGE, TWITTER_PAGE); true when it opened
    public static bool OpenPage(string pageKey)
    {
        return Device.DeviceServices.OpenPage(GetLocalParameter(pageKey));
    }

    #endregion
}
