/*
 * Runs the coin store screen. OpenStore refuses to open while the board is moving. Otherwise it
 * saves the current layer name as LastMenu and LastLayer, hides whichever screen it came from,
 * refreshes prices and translated texts, and punches the panel in before setting the layer to
 * "Store". CloseStore hides the panel and uses the same LastMenu names ("Game Play", "Game Over",
 * "MainMenu", "BetScreen") to restore the origin screen, so the two methods have to agree on those
 * strings. The coin total is polled, and the remove-ads button follows the AdsChange notification.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxlaVel.Gaming.Engine;
using GarviZoTranslator;

public partial class StoreMenu: MonoBehaviour
{
    /// <summary>
    /// Filled anew each time the store opens.
    /// </summary>
    TextTranslator[] StoreMenuTTrans;

    public TextMesh StoreCoins;
    public GameObject RewardAds;
    public TextMesh RewardsAdsValue;
    public Button RemoveAdsButton;

    public GameObject StoreMenuParentObj;
    public List<GameObject> PumpInOutObjects;
    public TextTranslator inappMiniPackPrice;
    public TextTranslator inappSmallPackPrice;
    
    public TextTranslator inappMediumPackPrice;
	public TextTranslator inappBigPackPrice;
    public TextTranslator inappHugePackPrice;

    // Binds local events to the handlers.
    void Awake()
    {
        NotificationCentre.Me.AddObserver(this, "OpenStore");
        NotificationCentre.Me.AddObserver(this, "CloseStore");
        NotificationCentre.Me.AddObserver(this, "HideStore");
        NotificationCentre.Me.AddObserver(this, "AdsChange");
    }
    
	// Use this for initialization
    void Start()
    {
        InvokeRepeating("UpdateCoins", 0f, 0.25f);
    }
        
    void UpdateCoins()
    {
        // The colour tag is empty, so only the coin count is visible.
        StoreCoins.text = "<color=#23B72D></color>" + Singleton<GUtility>.Me.PProgress.Coins + "";
    }

    void AdsChange()
    {
        if(Singleton<GUtility>.Me.PProgress.IsRemoveAds)
        {
			RemoveAdsButton.SetDisable(true);
        } else {
			RemoveAdsButton.SetDisable(false);
        }
    }

    public IEnumerator OpenStore(ButtonEventArgs args)
    {
        // Applies only in the GamePlay scene while the board is moving: a wait message is shown,
        // and the method returns before any menu state changes.
        if(Application.loadedLevelName.Contains("GamePlay") && Singleton<BoardBehaviour>.Me.IsMoving)
        {
            Singleton<GUtility>.Me.Alert = AlertType.BoardUpdate;
            Singleton<GUtility>.Me.ShowCustMessage("wait", "boardUpdate", string.Empty);
            yield break;
        }
        PluginManager.SetGameState(PMGameState.store);
        // Both fields take the layer name before it becomes "Wait". Opening from gameplay, for
        // example, stores "Game Play", which CloseStore later checks.
        Singleton<GUtility>.Me.LastMenu = GameEngine.CurrentLayer;
        Singleton<GUtility>.Me.LastLayer = GameEngine.CurrentLayer;
        GameEngine.CurrentLayer = "Wait";
        Singleton<GUtility>.Me.UpdateReplyKitIndicator();
        // Each origin gets its own hide step and delay: gameplay fades the cells and switches the
        // camera and background to the common menu colour with no wait, game over waits 0.14 s,
        // main menu 0.29 s and bet screen 0.14 s. StoreVia is checked only when LastMenu matched
        // none of these.
        if(Singleton<GUtility>.Me.LastMenu.Equals("Game Play"))
        {
            NotificationCentre.Me.PostNotification(new Notification(this, "OutAllGPMenu"));
            Singleton<BoardBehaviour>.Me.FadeOutCells();
            Singleton<BoardBehaviour>.Me.GPCam.backgroundColor = Singleton<GUtility>.Me.CurEMode.CmnMenuBGColor;
            Singleton<BoardBehaviour>.Me.GPBGTint.material.color = Singleton<GUtility>.Me.CurEMode.CmnMenuBGColor;
        }
        else if(Singleton<GUtility>.Me.LastMenu.Equals("Game Over"))
        {
            NotificationCentre.Me.PostNotification(this, "HideGameOver");
            yield return StartCoroutine(GameEngine.Wait(0.14f));
        }
        else if(Singleton<GUtility>.Me.LastMenu.Equals("MainMenu"))
        {
            NotificationCentre.Me.PostNotification(new Notification(this, "HideMainMenu"));
            yield return StartCoroutine(GameEngine.Wait(0.29f));
        }
        else if(Singleton<GUtility>.Me.LastMenu.Equals("BetScreen"))
        {
            NotificationCentre.Me.PostNotification(new Notification(this, "HideBetScreen", new ButtonEventArgs()));
            yield return StartCoroutine(GameEngine.Wait(0.14f));
        }
        else if(Singleton<GUtility>.Me.StoreVia == StoreOrigan.BetScreen)
        {
            NotificationCentre.Me.PostNotification(new Notification(this, "HideBetScreen", new ButtonEventArgs()));
            yield return StartCoroutine(GameEngine.Wait(0.14f));
        }
        
        Singleton<GUtility>.Me.FadeInFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.09f));

        Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(PumpInOutObjects);
        AdsChange();
        
        // The reward comes from GAME_REWARD_VIDEO. If parsing fails, reward stays 0 and the label
        // reads "+0".
        if(Singleton<GUtility>.Me.IsVideoCoinsAvail())
        {
            int reward=0;
            string rewData = Singleton<GUtility>.Me.GetValvitixRemoteParameter("GAME_REWARD_VIDEO");
            int.TryParse (rewData, out reward);
            RewardsAdsValue.text = "+" + reward;
            RewardAds.SetActive(true);
        } else {
            RewardAds.SetActive(false);
        }
        
        //In App Price Set...
        inappMiniPackPrice.Refresh("BUY");
        // Each price label is refreshed with the "BUY" key before the panel becomes active.
        inappSmallPackPrice.Refresh("BUY");
        inappMediumPackPrice.Refresh("BUY");
        inappBigPackPrice.Refresh("BUY");
        inappHugePackPrice.Refresh("BUY");
        
        StoreMenuParentObj.SetActive(true);

        // Every translated text under the panel is refreshed after activation, which includes the
        // price labels again.
        StoreMenuTTrans = StoreMenuParentObj.transform.GetComponentsInChildren<TextTranslator>();
        foreach(TextTranslator tt in StoreMenuTTrans)
        {
            tt.Refresh();
        }

        // One frame plus 0.1 s at full scale before the objects collapse to 0,0,1 and the tint
        // fades out.
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(GameEngine.Wait(0.1f));
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(PumpInOutObjects);
        Singleton<GUtility>.Me.FadeOutFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.09f));

        // The layer is set to "Store" both before and after the punch-in, and it stays "Wait"
        // until this point.
        GameEngine.CurrentLayer = "Store";
        Singleton<GUtility>.Me.CurMenu = Menus.Store;
        yield return StartCoroutine(Singleton<GUtility>.Me.PunchInObjects(PumpInOutObjects));
        GameEngine.CurrentLayer = "Store";
        Singleton<GUtility>.Me.OnScreenChange("Store", "Open");
        Singleton<GUtility>.Me.ShowBannerMenu();
        
        PluginManager.LogEvent("click_get_coins_button");
    }

    public IEnumerator HideStore(ButtonEventArgs args)
    {
        GameEngine.CurrentLayer = "Wait";
        
        yield return StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(PumpInOutObjects, 0f, 0.1f));
        
        yield return StartCoroutine(GameEngine.Wait(0.2f));
        StoreMenuParentObj.SetActive(false);
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(PumpInOutObjects);
    }

    public IEnumerator CloseStore(ButtonEventArgs args)
    {
        yield return StartCoroutine(HideStore(args));
        // An extra 0.04 s pause is added unless LastMenu contains "FreeCoin".
        if(!Singleton<GUtility>.Me.LastMenu.Contains("FreeCoin"))
            yield return StartCoroutine(GameEngine.Wait(0.04f));
        MyDebug.Log(Singleton<GUtility>.Me.LastMenu);
        // Returning to gameplay reverses what OpenStore did: the cells fade back in, the normal
        // background colour returns, the game state goes back to gameplay, the layer goes back to
        // LastMenu, and the power-ups screen is re-shown if it is active.
        if (Singleton<GUtility>.Me.LastMenu.Equals("Game Play"))
        {
            Singleton<BoardBehaviour>.Me.FadeInCells();
            NotificationCentre.Me.PostNotification(new Notification(this, "InRegularMenu"));
            Singleton<BoardBehaviour>.Me.GPCam.backgroundColor = Singleton<GUtility>.Me.CurEMode.BGColor;
            Singleton<BoardBehaviour>.Me.GPBGTint.material.color = Singleton<GUtility>.Me.CurEMode.BGColor;
            PluginManager.SetGameState(PMGameState.gameplay);
            GameEngine.CurrentLayer = Singleton<GUtility>.Me.LastMenu;
            Singleton<GUtility>.Me.CurMenu = Menus.GamePlay;
            Singleton<ScreenPowerUps>.Me.ShowScreenIfActivated();
            
        } 
        else if (Singleton<GUtility>.Me.LastMenu.Equals("Game Over"))
        {
            // The notification carries true as its extra argument.
            NotificationCentre.Me.PostNotification(new Notification(this, "BackToGameOver", true));
        } 
        else if (Singleton<GUtility>.Me.LastMenu.Equals("MainMenu"))
        {
            PluginManager.SetGameState(PMGameState.main_menu);
            NotificationCentre.Me.PostNotification(new Notification(this, "ShowMainMenu"));
        } 
        else if (Singleton<GUtility>.Me.LastMenu.Equals("BetScreen"))
        {
            PluginManager.SetGameState(PMGameState.main_menu);
            NotificationCentre.Me.PostNotification(new Notification(this, "ShowBetScreen", new ButtonEventArgs()));
        }
        else if (Singleton<GUtility>.Me.StoreVia == StoreOrigan.BetScreen)
        {
            PluginManager.SetGameState(PMGameState.main_menu);
            NotificationCentre.Me.PostNotification(new Notification(this, "ShowMultiplayer", new ButtonEventArgs()));
        }
        Singleton<GUtility>.Me.OnScreenChange("Store", "Closed");        
        // The indicator is updated on both open and close, so it reflects any purchases made in
        // the store.
        Singleton<GUtility>.Me.UpdateReplyKitIndicator();
    }
}
