/*
 * Runs the main menu screen and routes the player when the scene starts. Start unloads unused
 * assets, hides every menu parent, refreshes the coin label every 0.25 seconds and then runs
 * CheckMenuSystem. CheckMenuSystem reads GUtility.GoToMenu to open multiplayer, to join or create
 * a Facebook challenge room, or to show this menu. ShowMainMenu lays out the buttons from
 * connectivity, remote reward values and saved progress before animating everything in, and
 * HideMainMenu reverses that animation. Other screens are opened and closed by posting named
 * notifications through NotificationCentre. Shared state such as the current layer and menu lives
 * on GUtility and GameEngine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GarviZoTranslator;
using IxlaVel.Gaming.Engine;

public class MainMenu : MonoBehaviour
{
    public Button SoundBtn;
    public TextMesh MainMenuCoins;

    public List<GameObject> MenusParents;
    public GameObject CoinGroup;
    public GameObject ReplyKitVideo;
    /// <summary>
    /// CellIO and TrapIO hold local x positions: x is where Cell and Trap slide to when the menu
    /// shows, and y is where they slide to when it hides.
    /// </summary>
    public GameObject Cell;
    public Vector2 CellIO;
    public GameObject Trap;
    public Vector2 TrapIO;

    public GameObject MainMenuParentObj;
    TextTranslator[] MainMenuTTrans; // for localization

    /// <summary>
    /// Because this flag is static, it keeps its value when the component is recreated, so only the
    /// first ShowMainMenu in a run takes the extra half-second delay.
    /// </summary>
    private static bool isMainMenuFirstTime = true;

    /// <summary>
    /// These objects are scaled, refreshed and punched in and out as the menu's animated content.
    /// </summary>
    public List<GameObject> PumpInOutObjects;
    public GameObject Multiplayer;

    public SpriteRenderer ExtremeModeIcon;
    public Sprite ExtremeRegularIcon;
    public Sprite ExtremeLockIcon;

    public Transform Extreme;
    public Transform Classic;
    /// <summary>
    /// ModePos.x is Extreme's offset when online, with Classic at 0. ModePos.y spreads both mode
    /// buttons around the centre when offline.
    /// </summary>
    public Vector2 ModePos;

    public GameObject FBLikeGroup;
    public GameObject FBRewardGroup;
    public Transform FBLikeThumb;
    public TextMesh FBLikeReward;
    /// <summary>
    /// FBYPos.x is the thumb's local y when the like reward is shown, and FBYPos.y is its local y
    /// when the reward is hidden.
    /// </summary>
    public Vector2 FBYPos;

    public GameObject TwitterRewardGroup;
    public GameObject TwitterRewardGroup1;
    public Transform TwitterBird;
    public Transform TwitterBird1;
    public TextMesh TwitterReward;
    public TextMesh TwitterReward1;
    /// <summary>
    /// Uses the same x/y rule as FBYPos, applied to both Twitter birds.
    /// </summary>
    public Vector2 TwitterYPos;

    public GameObject MoreGames;

    /// <summary>
    /// Set to the current UTC time on the first show of the main menu.
    /// </summary>
    private DateTime lastMenuAdShown;


    /// <summary>
    /// Registers for notifications named after methods of this class, so other screens can reopen
    /// the menu, rerun routing or refresh the reward and icon state.
    /// </summary>
    void Awake()
    {
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ShowMainMenu");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "HideMainMenu");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CheckMenuSystem");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "Sound");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CheckMenuSystem");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "SetFBBribe");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "SetTwitterBribe");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "SetExtremeLockIcon");
    }

    IEnumerator Start()
    {
        // Waits for unused assets to unload before anything is shown.
        yield return UnityEngine.Resources.UnloadUnusedAssets();

        PluginManager.SetGameState(PMGameState.main_menu);

        // Every menu parent starts inactive, and the route chosen in CheckMenuSystem decides which
        // screen opens.
        foreach (GameObject go in MenusParents)
        {
            go.SetActive(false);
        }

        // update coins when coins changes    
        InvokeRepeating("UpdateCoins", 0f, 0.25f);
        Singleton<GUtility>.Me.UpdateReplyKitTick();
        Singleton<GUtility>.Me.UpdateReplyKitIndicator();
        Singleton<GUtility>.Me.CacheAdVariants();

        Singleton<GUtility>.Me.CheckFBIDnName();

        // Start ends only after the routing coroutine and its animations have finished.
        yield return StartCoroutine(CheckMenuSystem());
    }

    IEnumerator CheckMenuSystem()
    {
        Singleton<GUtility>.Me.IsBotPlay = false;
        Singleton<BGSound>.Me.AudioPlayBG(0);

        // A null or empty GoToMenu, "Mainmenu" and any unknown value all show this menu and then
        // run the Facebook check.
        if (!String.IsNullOrEmpty(Singleton<GUtility>.Me.GoToMenu))
        {
            switch (Singleton<GUtility>.Me.GoToMenu)
            {
                case "Multiplayer": // GoToMultiplayer
                    // HideMainMenu is started but not awaited, so the hide notifications below go
                    // out while the menu animates away. Every other screen is told to hide so that
                    // only the target screen opens.
                    StartCoroutine(HideMainMenu());

                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideStore", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideSettingMenu", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideLangMenu", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideFindPlayer", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideFBFrends", new ButtonEventArgs()));
                    // The one-second waits give the hides time to finish before multiplayer opens
                    // and before routing continues.
                    yield return StartCoroutine(GameEngine.Wait(1));

                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "ShowMultiplayer", new ButtonEventArgs()));
                    yield return StartCoroutine(GameEngine.Wait(1));

                    break;

                case "FBMatch-Join": // Join room for FB challange
                    MyDebug.Log("Joing Room for FB Chalannage: " + Singleton<GUtility>.Me.ChResFBRoomID);
                    StartCoroutine(HideMainMenu());

                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideStore", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideSettingMenu", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideLangMenu", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideFindPlayer", new ButtonEventArgs()));
                    // Unlike the plain multiplayer route, the join and create routes also hide the
                    // multiplayer screen.
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideMultiplayer", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideFBFrends", new ButtonEventArgs()));
                    yield return StartCoroutine(GameEngine.Wait(0.14f));

                    // StartFBMP carries the challenge bet amount as its argument, and the join
                    // request follows one second later.
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "StartFBMP", Singleton<GUtility>.Me.ChResFBBet)); // To festch bet amt dialog for fb challange
                    yield return StartCoroutine(GameEngine.Wait(1));

                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "ConnectJoinFixRoom", new ButtonEventArgs()));

                    break;

                case "FBMatch-Create": // Crete Room for FB Challange
                    MyDebug.Log("Creting Room for FB Chalannage: " + Singleton<GUtility>.Me.ChFBRoomID);
                    StartCoroutine(HideMainMenu());

                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideStore", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideSettingMenu", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideLangMenu", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideFindPlayer", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideMultiplayer", new ButtonEventArgs()));
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideFBFrends", new ButtonEventArgs()));
                    yield return StartCoroutine(GameEngine.Wait(0.14f));

                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "StartFBMP", Singleton<GUtility>.Me.ChResFBBet)); // To festch bet amt dialog for fb challange
                    // Here the create request is posted right after StartFBMP. After 0.25 seconds
                    // the web service is called with the opponent id, room id and bet, and routing
                    // continues only when that call finishes.
                    SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "ConnectCreateFixRoom", new ButtonEventArgs()));
                    yield return StartCoroutine(GameEngine.Wait(0.25f));

                    yield return StartCoroutine(Singleton<WebService>.Me.WBCreateFBChallageRoom(Singleton<GUtility>.Me.ChFBOpID, Singleton<GUtility>.Me.ChFBRoomID, Singleton<GUtility>.Me.ChResFBBet));
                    break;

                case "Mainmenu":
                    yield return StartCoroutine(ShowMainMenu());
                    yield return StartCoroutine(Singleton<FBService>.Me.CheckFB());
                    break;

                default:
                    yield return StartCoroutine(ShowMainMenu());
                    yield return StartCoroutine(Singleton<FBService>.Me.CheckFB());
                    break;
            }
        }
        else
        {
            yield return StartCoroutine(ShowMainMenu());
            yield return StartCoroutine(Singleton<FBService>.Me.CheckFB());
        }

        // Runs after every route: it clears LastMenu and LastLayer, reapplies the saved mute flag,
        // hides the progress dialog and marks the game as being in the main menu.
        Singleton<GUtility>.Me.LastMenu = String.Empty;
        Singleton<GUtility>.Me.LastLayer = String.Empty;

        // The stored IsMute value is passed straight through, so the flag does not change and only
        // the button state is synced and progress saved.
        SetSound(Singleton<GUtility>.Me.PProgress.IsMute);

        Singleton<GUtility>.Me.HideProgessDialog();

        Singleton<GUtility>.Me.GameStatus = GamePlayState.MainMenu;
        Singleton<PhotonClient>.Me.IsLeave = 0;
    }

    void UpdateCoins()
    {
        // Called every 0.25 s. With 150 coins the label becomes "<color=#23B72D>+</color>150",
        // which is a coloured plus sign followed by the count.
        MainMenuCoins.text = "<color=#23B72D>+</color>" + Singleton<GUtility>.Me.PProgress.Coins.ToString();
    }

    public IEnumerator ShowMainMenu()
    {
        Singleton<GUtility>.Me.CurMenu = Menus.MainMenu;
        MyDebug.LogWarning("User Lang: " + Singleton<GUtility>.Me.PProgress.UserLang + " TLang: " + Translator.usedLanguage + " GATLang: " + GarviZoTranslator.Translator.usedLanguage);

        // Server User Update
        Singleton<GUtility>.Me.SyncDataToiCloud();
        Singleton<GUtility>.Me.saveCoinTOPPref();

        // The fake tint covers the screen while the layout below is rebuilt.
        Singleton<GUtility>.Me.FadeInFakeTint(0.05f);
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(GameEngine.Wait(0.1f));

        PluginManager.HideBanner();

        // The first show in a run waits an extra 0.5 seconds and stamps lastMenuAdShown, and later
        // shows skip both.
        if (isMainMenuFirstTime)
        {
            yield return StartCoroutine(GameEngine.Wait(0.5f));
            lastMenuAdShown = DateTime.UtcNow;
        }
        isMainMenuFirstTime = false;

        SetExtremeLockIcon();

        // Online, Multiplayer is shown, Extreme sits at -ModePos.x and Classic at 0. Offline,
        // Multiplayer is hidden and the two modes are spread evenly around the centre: with
        // ModePos.y of 2, Extreme goes to x = -2 and Classic to x = 2. Only x changes, and y and z
        // keep their values.
        if (GameEngine.IsInternetConnection())
        {
            Multiplayer.SetActive(true);

            Vector3 pos = Extreme.localPosition;
            pos.x = -ModePos.x;
            Extreme.localPosition = pos;

            pos = Classic.localPosition;
            pos.x = 0f;
            Classic.localPosition = pos;
        }
        else
        {
            Multiplayer.SetActive(false);

            Vector3 pos = Extreme.localPosition;
            pos.x = -ModePos.y;
            Extreme.localPosition = pos;

            pos = Classic.localPosition;
            pos.x = ModePos.y;
            Classic.localPosition = pos;
        }

        // The replay video button appears only when a recording exists.
        if (Singleton<GUtility>.Me.IsVideoRecorded())
        {
            ReplyKitVideo.SetActive(true);
        }
        else
        {
            ReplyKitVideo.SetActive(false);
        }

        // Reward badges are rebuilt on every show, so changed remote values and liked or followed
        // flags take effect on the next show.
        SetFBBribe();

        SetTwitterBribe();

        if (Singleton<GUtility>.Me.IsAidemMoreGameAvail())
        {
            MoreGames.SetActive(true);
        }
        else
        {
            MoreGames.SetActive(false);
        }

        Singleton<PhotonClient>.Me.StopFBCounter = false;

        // Uses the same pattern as the language menu: the objects are at full scale while the
        // parent activates and the translators refresh, then they collapse to (0,0,1) so the
        // punch-in grows them from zero.
        Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(PumpInOutObjects);
        MainMenuParentObj.SetActive(true);
        MainMenuTTrans = MainMenuParentObj.transform.GetComponentsInChildren<TextTranslator>();
        foreach (TextTranslator tt in MainMenuTTrans)
        {
            tt.Refresh();
        }

        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(GameEngine.Wait(0.1f));

        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(PumpInOutObjects);
        Singleton<GUtility>.Me.FadeOutFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.09f));

        // While a custom popup is up, the layer is not switched; "MainMenu" is stored as the layer
        // to return to instead. The check is repeated after the animations because the popup state
        // can change during the waits.
        if (Singleton<GUtility>.Me.IsCustPopupOn)
        {
            Singleton<GUtility>.Me.ShowMsgLastLayer = "MainMenu";
        }
        else
        {
            GameEngine.CurrentLayer = "MainMenu";
        }

        yield return StartCoroutine(Singleton<GUtility>.Me.PunchInObjects(PumpInOutObjects, true));

        yield return StartCoroutine(GameEngine.Wait(0.1f));
        // Cell and Trap slide to their on-screen x positions over 0.2 s after the punch-in.
        iTween.MoveTo(Cell, iTween.Hash("x", CellIO.x, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(Trap, iTween.Hash("x", TrapIO.x, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));

        yield return StartCoroutine(GameEngine.Wait(0.44f));

        MyDebug.Log("Custom popup On? : " + Singleton<GUtility>.Me.IsCustPopupOn);
        if (Singleton<GUtility>.Me.IsCustPopupOn)
        {
            Singleton<GUtility>.Me.ShowMsgLastLayer = "MainMenu";
        }
        else
        {
            GameEngine.CurrentLayer = "MainMenu";
        }

        Singleton<GUtility>.Me.OnScreenChange("MainMenu", "Open");

        // The banner is hidden again after the animations, then the show is logged and an
        // interstitial is requested.
        PluginManager.HideBanner();

        PluginManager.LogEvent("show_main_menu");

        Singleton<GUtility>.Me.ShowInterstitial();
    }

    public IEnumerator HideMainMenu()
    {
        // The punch-out is not awaited, so it runs alongside the 0.1 s slides of Cell and Trap to
        // their hidden x positions.
        StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(PumpInOutObjects, 0, 0.1f, 0));

        iTween.MoveTo(Cell, iTween.Hash("x", CellIO.y, "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(Trap, iTween.Hash("x", TrapIO.y, "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.linear));

        Singleton<GUtility>.Me.OnScreenChange("MainMenu", "Closed");

        yield return StartCoroutine(GameEngine.Wait(0.2f));

        // After 0.2 s the parent is deactivated and the objects are left collapsed for the next
        // ShowMainMenu.
        MainMenuParentObj.SetActive(false);
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(PumpInOutObjects);

        // The back button lock is released only when a BackButtonManager instance exists.
        if (BackButtonManager.Instance != null)
        {
            BackButtonManager.Instance.LockFree();
        }
    }

    public void SetFBBribe()
    {
        // The reward comes from the GAME_REWARD_FACEBOOK remote parameter. A missing or
        // non-numeric value makes TryParse leave amt at 0, which hides the badge.
        int amt = 0;
        string FBBribeAmt = Singleton<GUtility>.Me.GetAidemRemoteParameter("GAME_REWARD_FACEBOOK");
        int.TryParse(FBBribeAmt, out amt);

        // The badge is hidden while in review, for a non-positive amount, or once the app is
        // liked, and the thumb then moves to FBYPos.y. Otherwise the thumb moves to FBYPos.x, and
        // a value of "25" shows "+25".
        if (PluginManager.IsInReview() || amt <= 0 || Singleton<GUtility>.Me.PProgress.IsAppLikedOnFacebook)
        {
            FBLikeThumb.localPosition = new Vector3(FBLikeThumb.localPosition.x, FBYPos.y, FBLikeThumb.localPosition.z);
            FBRewardGroup.SetActive(false);
        }
        else
        {
            FBLikeThumb.localPosition = new Vector3(FBLikeThumb.localPosition.x, FBYPos.x, FBLikeThumb.localPosition.z);
            FBLikeReward.text = "+" + amt;
            FBRewardGroup.SetActive(true);
        }
    }

    public void SetTwitterBribe()
    {
        // Follows the same rule as SetFBBribe, using GAME_REWARD_TWITTER and the followed flag,
        // and applies it to both badge copies and both birds at once.
        int amt = 0;
        string twitterBribeAmt = Singleton<GUtility>.Me.GetAidemRemoteParameter("GAME_REWARD_TWITTER");
        int.TryParse(twitterBribeAmt, out amt);

        if (PluginManager.IsInReview() || amt <= 0 || Singleton<GUtility>.Me.PProgress.IsAppFollowedOnTwitter)
        {
            TwitterRewardGroup.SetActive(false);
            TwitterRewardGroup1.SetActive(false);

            TwitterBird.localPosition = new Vector3(TwitterBird.localPosition.x, TwitterYPos.y, TwitterBird.localPosition.z);
            TwitterBird1.localPosition = new Vector3(TwitterBird1.localPosition.x, TwitterYPos.y, TwitterBird1.localPosition.z);
        }
        else
        {
            TwitterBird.localPosition = new Vector3(TwitterBird.localPosition.x, TwitterYPos.x, TwitterBird.localPosition.z);
            TwitterBird1.localPosition = new Vector3(TwitterBird1.localPosition.x, TwitterYPos.x, TwitterBird1.localPosition.z);

            TwitterReward.text = "+" + amt;
            TwitterReward1.text = "+" + amt;

            TwitterRewardGroup.SetActive(true);
            TwitterRewardGroup1.SetActive(true);
        }
    }

    /// <summary>
    /// Runs on each show and on the SetExtremeLockIcon notification, and reads
    /// IsExtremeModePurchased from saved progress.
    /// </summary>
    public void SetExtremeLockIcon()
    {
        if (Singleton<GUtility>.Me.PProgress.IsExtremeModePurchased)
        {
            ExtremeModeIcon.sprite = ExtremeRegularIcon;
        }
        else
        {
            ExtremeModeIcon.sprite = ExtremeRegularIcon;
        }
    }

    public void Sound(ButtonEventArgs args)
    {
        // Toggles the mute state: the opposite of the current IsMute is passed to SetSound, so
        // pressing once while unmuted mutes.
        bool sound = !Singleton<GUtility>.Me.PProgress.IsMute;
        SetSound(sound);
    }

    /// <summary>
    /// The argument is stored as IsMute, so true means muted. The button's selected state mirrors
    /// it, and progress is saved at once.
    /// </summary>
    private void SetSound(bool sound)
    {
        Singleton<GUtility>.Me.PProgress.IsMute = sound;
        SoundBtn.SetSelcted(sound);
        Singleton<GUtility>.Me.SavePProgres();
    }
}
