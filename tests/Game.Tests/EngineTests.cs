using System.Collections;
using System.Collections.Generic;
using System.IO;
using GarviZoTranslator;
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

    class Observer : MonoBehaviour
    {
        public List<string> Got = new List<string>();
        void Plain(ButtonEventArgs args) { Got.Add("plain " + args.Data); }
        IEnumerator Later(int n) { yield return new WaitForSeconds(1); Got.Add("later " + n); }
    }

    [Fact]
    public void NotificationsReachPrivateHandlersOnceAndStartCoroutines()
    {
        var observer = new GameObject("o").AddComponent<Observer>();
        var centre = SingletonAuto<NotificationCentre>.Me;
        centre.AddObserver(observer, "Plain");
        centre.AddObserver(observer, "Plain");
        centre.AddObserver(observer, "Later");
        centre.PostNotification(new Notification(observer, "Plain", new ButtonEventArgs(null, "x", null)));
        centre.PostNotification(observer, "Later", 7);
        centre.PostNotification(observer, "Nobody");
        Assert.Equal(new[] { "plain x" }, observer.Got);
        Player.Run(1.1f);
        Assert.Equal(new[] { "plain x", "later 7" }, observer.Got);
    }

    [Fact]
    public void AButtonPostsOnlyOnItsLayer()
    {
        var observer = new GameObject("o").AddComponent<Observer>();
        SingletonAuto<NotificationCentre>.Me.AddObserver(observer, "Plain");
        var button = new GameObject("b").AddComponent<IxlaVel.Gaming.Engine.Button>();
        button.NotificationName = "Plain";
        button.Layer = "MainMenu";
        button.Data = "go";
        GameEngine.CurrentLayer = "Settings";
        Player.Click(button.gameObject);
        GameEngine.CurrentLayer = "MainMenu";
        button.SetDisable(true);
        Player.Click(button.gameObject);
        button.SetDisable(false);
        Player.Click(button.gameObject);
        Assert.Equal(new[] { "plain go" }, observer.Got);
    }

    [Fact]
    public void TheTranslatorSwitchesLanguageAndFillsInsertedText()
    {
        var label = new GameObject("label");
        var text = label.AddComponent<TextMesh>();
        label.SetActive(false);
        var tt = label.AddComponent<TextTranslator>();
        tt.key = "classic";
        label.SetActive(true);
        Translator.UseLanguage("German");
        string german = text.text;
        Translator.UseLanguage("English");
        Assert.Equal("Classic", text.text);
        Assert.NotEqual(german, text.text);

        tt.textToInsert = new[] { "12" };
        tt.Refresh("playersOnline");
        Assert.Contains("12", text.text);
        Assert.DoesNotContain("{0}", text.text);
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
    public void TheStoreAddsCoinsOnlyForAPaidPack()
    {
        var gutility = new GameObject("GUtility").AddComponent<GUtility>();
        var store = new GameObject("StoreMenu").AddComponent<StoreMenu>();
        int coins = gutility.PProgress.Coins;
        var buy = new Notification(store, "BuyPack", new ButtonEventArgs(null, store.InappPackIDs[0], null));
        SingletonAuto<NotificationCentre>.Me.PostNotification(buy);
        Assert.Equal(coins, gutility.PProgress.Coins);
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
