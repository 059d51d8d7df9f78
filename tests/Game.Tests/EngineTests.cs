using System.IO;
using IxlaVel.Gaming.Engine;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

public class EngineTests
{
    public EngineTests()
    {
        Player.Reset();
        Player.DataPath = Path.Combine(Path.GetTempPath(), "engine-tests-" + System.Guid.NewGuid());
    }

    [Fact]
    public void ProgressAndCoinsSurviveARestart()
    {
        var first = new GameObject("GUtility").AddComponent<GUtility>();
        int coins = first.PProgress.Coins;
        first.AddInCoin(250);
        Player.Reset();
        var second = new GameObject("GUtility").AddComponent<GUtility>();
        Assert.Equal(coins + 250, second.PProgress.Coins);
    }

    [Fact]
    public void APaidPackAddsItsCoins()
    {
        var gutility = new GameObject("GUtility").AddComponent<GUtility>();
        var store = new GameObject("StoreMenu").AddComponent<StoreMenu>();
        int coins = gutility.PProgress.Coins;
        var buy = new Notification(store, "BuyPack", new ButtonEventArgs(null, store.InappPackIDs[0], null));
        Billing.Store.PurchaseSucceeds = true;
        try
        {
            SingletonAuto<NotificationCentre>.Me.PostNotification(buy);
        }
        finally
        {
            Billing.Store.PurchaseSucceeds = false;
        }
        Assert.Equal(coins + store.InappPackCoins[0], gutility.PProgress.Coins);
    }
}
