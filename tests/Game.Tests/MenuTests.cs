using System.IO;
using IxlaVel.Gaming.Engine;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

public class MenuTests
{
    readonly string data = Play.NewData();

    [Fact]
    public void TheProgramStartsOnTheMainMenu()
    {
        Play.Start(data);
        Assert.Equal("MainMenu", GameEngine.CurrentLayer);
        Assert.Contains("MainMenu/Menu/Classic: Classic", Player.Screen());
        Assert.EndsWith("</color>0", Play.Text("Menu/Coins/Count"));
    }

    [Fact]
    public void TheSoundChoiceSurvivesARestart()
    {
        Play.Start(data);
        Play.Click("Sound");
        Assert.Contains("(sound off)", Player.Screen());
        Play.Start(data);
        Assert.Contains("(sound off)", Player.Screen());
        Assert.True(Singleton<GUtility>.Me.PProgress.IsMute);
    }

    [Fact]
    public void SettingsOpenAndCloseBackToTheMainMenu()
    {
        Play.Start(data);
        Play.Click("Settings");
        Assert.Equal("Settings", GameEngine.CurrentLayer);
        Assert.Equal("Log in", Play.Text("Settings/Facebook"));
        Play.Click("Settings/Close");
        Assert.Equal("MainMenu", GameEngine.CurrentLayer);
    }

    [Fact]
    public void APickedLanguageTranslatesTheMenusAndSurvivesARestart()
    {
        Play.Start(data);
        Play.Click("Settings");
        Play.Click("Language");
        Assert.Equal("Localization", GameEngine.CurrentLayer);
        Play.Click("German");
        Assert.Equal("Settings", GameEngine.CurrentLayer);
        Assert.Equal("Sprache", Play.Text("Settings/Language"));
        Assert.Equal("German", Player.Find("Settings/Flag").GetComponent<SpriteRenderer>().sprite.name.Replace("LangFlag/", ""));
        Play.Start(data);
        Assert.Equal("Klassisch", Play.Text("Menu/Classic"));
    }

    [Fact]
    public void BuyingAPackInTheStoreAddsNoCoinsWhenUnpaid()
    {
        Play.Start(data);
        Play.Click("Menu/Store");
        Assert.Equal("Store", GameEngine.CurrentLayer);
        Assert.Contains("MainMenu/Store/Mini: BUY", Player.Screen());
        Play.Click("Mini");
        Assert.Equal(0, Singleton<GUtility>.Me.PProgress.Coins);
        Play.Click("Store/Close");
        Assert.Equal("MainMenu", GameEngine.CurrentLayer);
    }

    [Fact]
    public void FacebookLoginAndLogoutFromTheSettings()
    {
        Play.Start(data, "1001:Ann");
        Play.Click("Settings");
        Play.Click("Settings/Facebook");
        Assert.Equal("Log out", Play.Text("Settings/Facebook"));
        Assert.Equal("1001", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
        Play.Click("Settings/Facebook");
        Assert.Equal("Log in", Play.Text("Settings/Facebook"));
        Assert.StartsWith("G_", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
    }

    [Fact]
    public void TheFacebookPageRewardIsGrantedOnceAndItsOfferHides()
    {
        Play.Start(data);
        Assert.Equal("+50", Play.Text("Like/Reward/Amount"));
        Play.Click("Like");
        Play.Click("Like");
        Assert.Equal(50, Singleton<GUtility>.Me.PProgress.Coins);
        Assert.False(Player.Find("Like/Reward").activeInHierarchy);
        Play.Start(data);
        Assert.False(Player.Find("Like/Reward").activeInHierarchy);
    }

    [Fact]
    public void TheTwitterFollowRewardIsGrantedAndBothFollowOffersHide()
    {
        Play.Start(data);
        Play.Click("FollowReward1");
        Assert.Equal(50, Singleton<GUtility>.Me.PProgress.Coins);
        Assert.True(Singleton<GUtility>.Me.PProgress.IsAppFollowedOnTwitter);
        Assert.DoesNotContain("FollowReward", Player.Screen());
    }

    [Fact]
    public void RemoveAdsIsSetOnlyByAPaidPurchase()
    {
        Play.Start(data);
        Play.Click("Settings");
        Play.Click("Settings/RemoveAds");
        Assert.False(Singleton<GUtility>.Me.PProgress.IsRemoveAds);
        Billing.Store.PurchaseSucceeds = true;
        try
        {
            Play.Click("Settings/RemoveAds");
        }
        finally
        {
            Billing.Store.PurchaseSucceeds = false;
        }
        Play.Start(data);
        Assert.True(Singleton<GUtility>.Me.PProgress.IsRemoveAds);
        Play.Click("Settings");
        Assert.True(Player.Find("Settings/RemoveAds").GetComponent<Button>().IsDisabled);
        Play.Click("Settings/Close");
        Play.Click("Menu/Store");
        Assert.True(Player.Find("Store/RemoveAds").GetComponent<Button>().IsDisabled);
    }

    [Fact]
    public void TheRedeemButtonShowsOnlyWhenItsParameterEnablesIt()
    {
        Play.Start(data);
        Play.Click("Settings");
        Assert.False(Player.Find("Settings/Redeem").activeSelf);
        Play.Click("Settings/Close");
        string parameters = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "LocalParameters.txt"));
        Player.RegisterResource("LocalParameters", new TextAsset(parameters + "\nGAME_REDEEM_ENABLE=TRUE"));
        Play.Click("Settings");
        Assert.True(Player.Find("Settings/Redeem").activeSelf);
    }
}
