using System;
using UnityEngine;
using IxlaVel.Gaming.Engine;

// The purchase half of the store: the coin pack buttons and the Remove Ads buttons (the store's and the
// settings') buy through the app store.
public partial class StoreMenu
{
    // The packs in the order of their price labels (mini, small, medium, big, huge) and the coins each gives
    public string[] InappPackIDs = { "cellconnect.coins.mini", "cellconnect.coins.small", "cellconnect.coins.medium", "cellconnect.coins.big", "cellconnect.coins.huge" };
    public int[] InappPackCoins = { 500, 1200, 2600, 5500, 12000 };
    public string RemoveAdsID = "cellconnect.removeads";

    void OnEnable()
    {
        NotificationCentre.Me.AddObserver(this, "BuyPack");
        PluginManager.InAppSucessEvent += InAppSucessEListner;
        PluginManager.InAppFailEvent += InAppFailEListner;
    }

    void OnDisable()
    {
        PluginManager.InAppSucessEvent -= InAppSucessEListner;
        PluginManager.InAppFailEvent -= InAppFailEListner;
    }

    // A pack button or a Remove Ads button: args.Data is the in-app id
    void BuyPack(ButtonEventArgs args)
    {
        if (!Singleton<GUtility>.Me.ShowInternetConnection()) return;
        if (Array.IndexOf(InappPackIDs, args.Data) < 0 && args.Data != RemoveAdsID)
        {
            MyDebug.LogWarning("StoreMenu::BuyPack => unknown pack " + args.Data);
            return;
        }
        PluginManager.LogEvent("click_buy_pack");
        PluginManager.BuyInapp(args.Data);
    }

    // GUtility raises its InAppSucessEvent for the same purchase; its listeners look at the coins later
    void InAppSucessEListner(string inAppID)
    {
        if (inAppID == RemoveAdsID)
        {
            Singleton<GUtility>.Me.PProgress.IsRemoveAds = true;
            Singleton<GUtility>.Me.SavePProgres();
            NotificationCentre.Me.PostNotification(new Notification(this, "AdsChange"));
            return;
        }
        int pack = Array.IndexOf(InappPackIDs, inAppID);
        if (pack < 0) return;

        MyDebug.Log("StoreMenu::InAppSucessEListner => " + inAppID + " gives " + InappPackCoins[pack]);
        Singleton<GUtility>.Me.AddInCoin(InappPackCoins[pack]);
    }

    void InAppFailEListner(string inAppID)
    {
        if (Array.IndexOf(InappPackIDs, inAppID) < 0) return;
        MyDebug.Log("StoreMenu::InAppFailEListner => " + inAppID + " not purchased");
    }
}
