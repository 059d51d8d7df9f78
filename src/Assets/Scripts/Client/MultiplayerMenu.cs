/*
 * Runs the multiplayer menus: the mode selection screen, the bet screen, the opponent search
 * screen and the Facebook friend list. It also drives the Photon matchmaking that connects them.
 * It registers for named notifications that share names with its own methods, such as
 * ShowMultiplayer, RandomBet, BetWith and OpenFindPlayer. A random match runs RandomBet →
 * ShowBetScreen → BetWith → ExecuteBet → OpenFindPlayer → FindMP → ConnectJoinRandom, and
 * PhotonClient state changes then come back through PlayerConnectedEListner. A found opponent, or
 * a bot from GetAIDetailNStart, leads to StartCoinAnimation and AddCoinComplete, which take the
 * stake and start the game. Fields such as betAmount, playType, betScreenDestination, ebArgs and
 * isCloseFindPlayer carry one flow across coroutines, and GUtility's Alert and StoreVia link popup
 * clicks and the store back to the bet screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using GarviZoTranslator;
using IxlaVel.Gaming.Engine;
using Notification = IxlaVel.Gaming.Engine.Notification;
using UnityEngine;

public class MultiplayerMenu : MonoBehaviour
{
    public const string GET_FB_LIST = "Getting Facebook\nFriend List";
    public  const string NO_FB_LIST  = "No friends are playing\nthe game, Invite friends\nand challenge them.";

    [Space(10)]
    public  int MaxChar4FunLiner = 24;
    /// <summary>
    /// Repeat interval in seconds for GetRandFunLiner, passed to InvokeRepeating in FindMP.
    /// </summary>
    public  int FunLinerChangeAfter = 3;
    /// <summary>
    /// FindMP uses this value minus one as the first InvokeRepeating delay, after its own 0.29 s
    /// wait. With 5, the first line appears about 4.3 s after that point.
    /// </summary>
    public  int FunLinerStartAfter = 5;
    /// <summary>
    /// Hex colour without the '#'. SetFunLiner puts '#' in front of it and uses it for the text
    /// between the {0} and {1} markers.
    /// </summary>
    public  string FunLinerAnsColorHex = "FF9900";

    /// <summary>
    /// Name of the last screen reported with status "Open" through ScreenChangeEvent. It starts
    /// empty, so UpdateCoins shows the green plus prefix until "FindMP" opens.
    /// </summary>
    private string currScreen = string.Empty;

    /// <summary>
    /// OpenFindPlayer sets this to 1 and each retry Yes adds one. The Disconnected branch falls
    /// back to a bot only while it is above zero.
    /// </summary>
    private int retryCount;
    /// <summary>
    /// True only for searches started by StartFBMP. FindMP then skips the searching loop sound and
    /// animation, and loads the opponent image at once.
    /// </summary>
    private bool isFBMP;
    /// <summary>
    /// Set when the player backs out of the search screen, so the Disconnected state caused by
    /// StopFindPlayer does not start a bot or show the retry popup. It is cleared before every new
    /// search.
    /// </summary>
    private bool isUFindManualBack;
    private AudioSource audio;

    #region Coin Details Varriables
    public GameObject CoinGroup;
    public TextMesh MPCoins;
    public Button MPCoinsButton;
    #endregion

    #region Main Group Elements
    [Space(10)]
    public GameObject GRMain;
    public Button PFindBackButton;
    #endregion

    #region Round Group Elements
    [Space(10)]
    public GameObject GRRadom;
    public GameObject GRFB;
    #endregion

    #region Punch Elements 
    [Space(10)]
    public List<GameObject> MainPunchInOut;
    #endregion

    #region Selection Group Parent & Translators
    [Space(5)]
    public GameObject MPSeleParent;
    /// <summary>
    /// Filled again on every ShowMultiplayer, because the children are only searched after
    /// MPSeleParent is activated.
    /// </summary>
    private TextTranslator[] MPSeleTTrans;

    public List<GameObject> MPSelePunchInOut;

    /// <summary>
    /// PlayerOnLineCountTT gets the concurrent user count in textToInsert[0] before the selection
    /// translators refresh.
    /// </summary>
    public TextMesh PlayerOnLineCount;
    public TextTranslator PlayerOnLineCountTT;

    public Button RandButton;
    public Button FBButton;
    public Button BackButton;
    #endregion

    #region Bet Screen Group Elements
    [Space(10)]
    public GameObject MPBetParent;
    private TextTranslator[] MPBetTTrans;

    public List<GameObject> BetPunchInOut;
    #endregion

    #region Finding Player Screen Group & Translators
    [Space(10)]
    public GameObject MPFindParent;
    private TextTranslator[] FindTTrans;

    public List<GameObject> RandomPunchInOut;
    #endregion

    #region Other elements for Multiplayer screen
    [Space(5)]
    public TextMesh TitleTextUF;
    public TextTranslator FindUFTTrans;

    public TextMesh CurMPPoints;

    [Space(5)]
    public MPUserFind UserMe;
    public TextMesh NameMe;
    public TextMesh BetMe;
    public GameObject BetMeGrp;

    public MPUserFind UserOpponent;
    public TextMesh NameOpponent;
    public TextMesh BetOpponent;
    public GameObject BetOpponentGrp;

    public AudioClip UserFindLoop;
    public AudioClip UserFindLoopEnd;
    public AudioClip BetReceived;

    [Space(5)]
    public SpriteAnimation UFind;

    [Space(5)]
    public GameObject CenterCoinGroup;
    public GameObject WinValueGrp;
    public GameObject VSObject;
    public Vector2 YPosVS;
    public TextMesh MPWinValue;
    #endregion

    #region FB Friend List Parts
    [Space(10)]
    public GameObject MPFBListParent;

    public List<GameObject> FBPunchInOut;
    private TextTranslator[] FBFriTTrans;

    public TextTranslator FBListMessage;

    /// <summary>
    /// Replaced in full by WBGetFriendList on each refresh, then sorted in place by
    /// PopulateFriends.
    /// </summary>
    private List<FBUser> fbFriends = new List<FBUser>();
    /// <summary>
    /// Friend row instances. ShowFBFrends destroys and clears them, and SetScrollBoundry uses their
    /// count for the scroll limits.
    /// </summary>
    private List<GameObject> fbFrinedObjects = new List<GameObject>();

    [Space(5)]
    public FBFriendSetup MyFBImgDetail;
    public Transform FriendPH;
    public GameObject FriendPrefab;
    public Scroller Scrol;
    /// <summary>
    /// Local Y of the first friend row. Each later row sits FriendDist lower.
    /// </summary>
    public float FriendStartPos;
    public float FriendDist;
    #endregion

    #region Text Message
    [Space(5)]
    public GameObject MessageGroup;
    public TextMesh Message;
    public TextMesh FunlinerText;
    #endregion

    /// <summary>
    /// Shared by the two in-room branches of PlayerConnectedEListner. The other methods declare a
    /// local with the same name that hides this field.
    /// </summary>
    private string nametoShow;

    /// <summary>
    /// Clones of the two bet groups that fly to the win value. AddCoinComplete destroys them after
    /// the centre value appears.
    /// </summary>
    private GameObject tmpBetGo1;
    private GameObject tmpBetGo2;

    /// <summary>
    /// Timeout for a random join. While it is set, Update adds unscaled time to randTimer and
    /// disconnects after 10 s. Both in-room branches clear it.
    /// </summary>
    private bool isJoinRandom;
    private float randTimer;

    /// <summary>
    /// Stake parsed in BetWith. It is used for the random room join, the coin checks and the
    /// opening bet display in FindMP.
    /// </summary>
    private int betAmount;
    /// <summary>
    /// Copy of the bet arguments, saved when the player lacked coins, so the Continue4Bet popup can
    /// resume or cancel that same bet.
    /// </summary>
    private ButtonEventArgs ebArgs;
    private BetFor playType;
    /// <summary>
    /// Checked by CloseBetScreen against "FBFriendList", "ShowMultiplayer" and "RandomFind" to
    /// choose the screen to go back to. Any other value just hides the bet screen.
    /// </summary>
    private string betScreenDestination;
    /// <summary>
    /// Facebook ID of the friend picked in SendChallange, later sent with betAmount by ExecuteBet.
    /// </summary>
    private string challengeID;
    /// <summary>
    /// Gate for CloseFindPlayer. It is cleared once a room or bot match starts, so a late close
    /// request cannot tear down the screen during the match intro.
    /// </summary>
    public bool isCloseFindPlayer = true;
    private int randFLIndex;
    /// <summary>
    /// Starts at -1 so the first random pick is never rejected as a repeat.
    /// </summary>
    private int lastRandFLIIndex = -1;
    private string randFunLiners;

    #region Start / Awake / Update / OnDestroy / OnEnable / OnDisable
    private void Awake()
    {
        // Subscribed here and removed only in OnDestroy, so player state changes still arrive
        // while this component is disabled. The data, purchase, screen and popup events follow
        // OnEnable/OnDisable instead.
        Singleton<PhotonClient>.Me.PlayerStateChangeEvent += new PlayerStateChangeEventHandler(PlayerConnectedEListner);
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ShowMultiplayer");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CloseMultiplayer");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "HideMultiplayer");

        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "OpenFindPlayer");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CloseFindPlayer");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "HideFindPlayer");

        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "StartFBMP");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ConnectJoinFixRoom");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ConnectCreateFixRoom");
        
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CheckFB");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ShowFBFrends");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CloseFBFrends");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "HideFBFrends");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "FBInvites");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "FBLogout");

        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "SendChallange");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ShowBetScreen");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CloseBetScreen");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "HideBetScreen");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "BetWith");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "RandomBet");

        // Update and the match handlers use this AudioSource on the same GameObject for the search
        // loop, the end sting and the bet sound.
        audio = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // Calls UpdateCoins by name every 0.25 s from the first frame, so renaming that method
        // breaks the coin label.
        InvokeRepeating("UpdateCoins", 0f, 0.25f);
    }

    private void Update()
    {
        // Mute follows the saved setting every frame. The pause below is never undone here; only
        // later Play calls restart the source.
        audio.mute = Singleton<GUtility>.Me.PProgress.IsMute;
        if (GameEngine.IsSFXPaused)
        {
            audio.Pause();
        }

        // Random-join timeout: after more than 10 s of unscaled time without a room, the Photon
        // connection is dropped.
        if (isJoinRandom)
        {
            randTimer += Time.unscaledDeltaTime;
            if(randTimer > 10f)
            {
                isJoinRandom = false;
                Singleton<PhotonClient>.Me.DisconnectFromServer();
            }
        }
    }

    private void OnEnable()
    {
        Singleton<PhotonClient>.Me.Manager.DataReceviedEvent += new DataReceivedEventHandler(PhotonDataReveiedEListner);
        Singleton<GUtility>.Me.InAppSucessEvent += new SingleIDEvent(InAppSucessfullEListner);
        Singleton<GUtility>.Me.ScreenChangeEvent += new ScreenChangeEventHandler(ScreenChangeEListner);
        Singleton<GUtility>.Me.CustomPoupupClickedEvent += new SingleIDEvent(AidemPopupClicked);
    }

    private void OnDisable()
    {
        // The singletons are null-checked because they may already be gone when this object is
        // disabled during teardown.
        if (Singleton<PhotonClient>.Me != null)
            Singleton<PhotonClient>.Me.Manager.DataReceviedEvent -= new DataReceivedEventHandler(PhotonDataReveiedEListner);
        if (Singleton<GUtility>.Me != null)
        {
            Singleton<GUtility>.Me.InAppSucessEvent -= new SingleIDEvent(InAppSucessfullEListner);
            Singleton<GUtility>.Me.ScreenChangeEvent -= new ScreenChangeEventHandler(ScreenChangeEListner);
            Singleton<GUtility>.Me.CustomPoupupClickedEvent -= new SingleIDEvent(AidemPopupClicked);
        }
    }

    private void OnDestroy()
    {
        if (Singleton<PhotonClient>.Me != null)
            Singleton<PhotonClient>.Me.PlayerStateChangeEvent -= new PlayerStateChangeEventHandler(PlayerConnectedEListner);
    }
    #endregion

    #region Core Coin Methods
    private IEnumerator OpenStore()
    {
        // Punches out the shared header objects without waiting, gives them 0.2 s, then asks for
        // the store to open.
        StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(MainPunchInOut, 0.0f, 0.1f));
        yield return StartCoroutine(GameEngine.Wait(0.2f));
        SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "OpenStore", new ButtonEventArgs()));
    }

    /// <summary>
    /// The search screen shows the bare coin count. Every other screen puts a green rich-text plus
    /// before it.
    /// </summary>
    private void UpdateCoins()
    {
        if (currScreen.Equals("FindMP"))
        {
            MPCoins.text = string.Empty + Singleton<GUtility>.Me.PProgress.Coins;
        }
        else
        {
            MPCoins.text = "<color=#23B72D>+</color>" + Singleton<GUtility>.Me.PProgress.Coins;
        }
    }

    /// <summary>
    /// Runs only while the store was opened from the bet screen. After 0.5 s it compares coins with
    /// betAmount again. The Continue4Bet alert must be set before the Yes/No popup so that
    /// AidemPopupClicked can send the answer to ExecuteBet or CloseBetScreen.
    /// </summary>
    private IEnumerator CheckEnoughCoin()
    {
        if (!Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.BetScreen))
            yield break;
        yield return new WaitForSeconds(0.5f);
        if (Singleton<GUtility>.Me.PProgress.Coins < betAmount)
        {
            Singleton<GUtility>.Me.ShowCustMessage("oops", "stillNotEnoughCoins", string.Empty, MessageButtonStyle.OK);
        }
        else
        {
            Singleton<GUtility>.Me.Alert = AlertType.Continue4Bet;
            MyDebug.LogWarning("Alert Change " + Singleton<GUtility>.Me.Alert + "Check Enoungh Coin");
            Singleton<GUtility>.Me.ShowCustMessage("moveAhead", "haveEnoughCoins", "haveEnoughCoins1", MessageButtonStyle.YesNo);
        }
    }
    #endregion

    #region Event Functions
    private void InAppSucessfullEListner(string inAppID)
    {
        MyDebug.Log("Alert Change " + Singleton<GUtility>.Me.Alert + " InApp Scuess: " + inAppID);
        // Only purchases whose ID contains "coins" (case-insensitive) and that were made from the
        // bet screen trigger the coin recheck.
        if (inAppID.ToLower().Contains("coins") && Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.BetScreen))
            StartCoroutine(CheckEnoughCoin());
    }

    /// <summary>
    /// Only "Open" updates currScreen, so closing a screen leaves the previous name in place.
    /// </summary>
    private void ScreenChangeEListner(string screenName, string status)
    {
        if (status.Equals("Open"))
        {
            currScreen = screenName;
        }

        // Leaving the store clears the bet-screen origin. Entering it clears Alert, so a
        // bet-screen alert cannot catch a popup shown inside the store.
        if (screenName.Equals("Store") && status.Equals("Closed") && Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.BetScreen))
        {
            Singleton<GUtility>.Me.StoreVia = StoreOrigan.None;
        }
        else if (screenName.Equals("Store") && status.Equals("Open") && Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.BetScreen))
        {
            Singleton<GUtility>.Me.Alert = AlertType.None;
            MyDebug.Log("Alert Change " + Singleton<GUtility>.Me.Alert + " Screen Chnage Status: " + status + " screenName: " + screenName);
        }
    }

    /// <summary>
    /// Sends a custom popup click to whichever flow set GUtility's Alert. Handled cases reset Alert
    /// to None at the end; unknown alerts return early and leave it as it is.
    /// </summary>
    private void AidemPopupClicked(string button)
    {
        switch (Singleton<GUtility>.Me.Alert)
        {
            case AlertType.NotEnoughCoin:
                // Yes marks the store as opened from the bet screen, so a later coin purchase
                // triggers CheckEnoughCoin. No gives the layer back to the one saved before the
                // message.
                if (button.Equals("Yes"))
                {
                    Singleton<GUtility>.Me.StoreVia = StoreOrigan.BetScreen;
                    GameEngine.CurrentLayer = "BetScreen";
                    StartCoroutine(OpenStore());
                }
                else if (!string.IsNullOrEmpty(Singleton<GUtility>.Me.ShowMsgLastLayer))
                {
                    GameEngine.CurrentLayer = Singleton<GUtility>.Me.ShowMsgLastLayer;
                    Singleton<GUtility>.Me.ShowMsgLastLayer = string.Empty;
                }
                break;
            case AlertType.MPRetryMessgae:
                // No returns to the selection screen. Yes bumps retryCount, which also enables the
                // bot fallback on the next disconnect, and starts a fresh random join.
                if (button.Equals("No"))
                {
                    StartCoroutine(CloseFindPlayer(new ButtonEventArgs()));
                }
                else if (button.Equals("Yes"))
                {
                    retryCount++;
                    UFind.Play();
                    isUFindManualBack = false;
                    ConnectJoinRandom();
                }
                break;
            case AlertType.Continue4Bet:
                MyDebug.LogWarning("TEST");
                // The store is hidden either way. Yes replays the bet saved in ebArgs, and No
                // closes the bet screen using those same arguments.
                SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideStore", new ButtonEventArgs()));
                if (button.Equals("Yes"))
                    StartCoroutine(ExecuteBet(ebArgs));
                else
                    StartCoroutine(CloseBetScreen(ebArgs));
                break;
            default:
                return;
        }
        Singleton<GUtility>.Me.Alert = AlertType.None;
        MyDebug.LogWarning("Alert Change " + Singleton<GUtility>.Me.Alert + ", Aleart Click end");
    }

    /// <summary>
    /// Drops incoming room events in this order: no data, no sender key, a sender equal to the
    /// player's own Facebook ID, and, once an opponent ID is known, any sender other than that
    /// opponent.
    /// </summary>
    private void PhotonDataReveiedEListner(GameEvents eventCode, ExitGames.Client.Photon.Hashtable eventData)
    {
        if (eventData == null)
        {
            MyDebug.LogWarning("empty data will not precess");
            return;
        }

        if (!eventData.ContainsKey("sender"))
        {
            MyDebug.LogWarning("data sender is not varified");
            return;
        }

        if (eventData["sender"].ToString().Equals(Singleton<GUtility>.Me.PProgress.MyFBInfo.ID))
        {
            MyDebug.LogWarning("sender and Recevier is same person");
            return;
        }

        if (!string.IsNullOrEmpty(Singleton<PhotonClient>.Me.APlayerID) && !eventData["sender"].ToString().Equals(Singleton<PhotonClient>.Me.APlayerID))
        {
            MyDebug.LogWarning("sender is not varified");
            return;
        }

        switch (eventCode)
        {
            // Reads the "id", "photourl" and "name" keys from the payload and passes them to
            // PreStartMP, which replays the player's state to build the match UI.
            case GameEvents.AnotherPlayerID:
                MyDebug.LogWarning(Prime31.Json.encode(eventData));
                MyDebug.LogWarning("MultiplayerMenu::PhotonDataReveiedEListner => Another player recevied, You are: " + Singleton<GUtility>.Me.PlayerState);
                Singleton<PhotonClient>.Me.IsAnotherPlayerJoin = true;
                PreStartMP(eventData["id"].ToString(), eventData["photourl"].ToString(), eventData["name"].ToString());
                break;
            // When the opponent leaves a random match outside an FBMatch menu, a bot takes their
            // place. In challenge mode, or from an FBMatch menu, the friend-leave handling runs
            // instead.
            case GameEvents.UserAbondon:
                if (Singleton<PhotonClient>.Me.MPMode.Equals(MultiplayerMode.Random) && !Singleton<GUtility>.Me.GoToMenu.StartsWith("FBMatch"))
                {
                    isCloseFindPlayer = false;
                    MyDebug.LogWarning("Trying to start AI MP");
                    GetAIDetailNStart();
                }
                else if (Singleton<PhotonClient>.Me.MPMode.Equals(MultiplayerMode.Challenge) || Singleton<GUtility>.Me.GoToMenu.StartsWith("FBMatch"))
                {
                    Singleton<PhotonClient>.Me.FBFriendLeave();
                }
                break;
        }
    }

    /// <summary>
    /// Reached from PhotonClient state changes and from PreStartMP. JoiningRoom chooses the join
    /// method from the JoinType set before ConnectMP; with JoinType None nothing is joined.
    /// </summary>
    public void PlayerConnectedEListner(PlayerStates newState)
    {
        switch (newState)
        {
            case PlayerStates.JoiningRoom:
                {
                    switch (Singleton<GUtility>.Me.JoinType)
                    {
                        case MPJoinType.Random:
                            Singleton<PhotonClient>.Me.JoinRandomRoom(betAmount);
                            break;
                        case MPJoinType.JoinFixed: /* Join Fixed Room */
                            MyDebug.Log("trying to join fix room: " + Singleton<GUtility>.Me.ChResFBRoomID);
                            StartCoroutine(Singleton<PhotonClient>.Me.JoinFixRoom(Singleton<GUtility>.Me.ChResFBRoomID,
                                                                                  Singleton<GUtility>.Me.ChResFBBet));
                            break;
                        case MPJoinType.CreateFixed: /* Join Create Room */
                            MyDebug.Log("trying to create fix room: " + Singleton<GUtility>.Me.ChFBRoomID);
                            Singleton<PhotonClient>.Me.CreateFixRoom(Singleton<GUtility>.Me.ChFBRoomID, Singleton<GUtility>.Me.ChResFBBet);
                            break;
                    }
                    break;
                }
            // First-in-room branch: stops the timeout and closing, switches from the search loop
            // to the one-shot end clip, and gives the opponent the second-player border. The
            // opponent name bounces in from zero scale.
            case PlayerStates.InRoomAs1st:
                {
                    isJoinRandom = false;
                    isCloseFindPlayer = false;
                    MyDebug.Log("As 1st Player, Stoping Find:");
                    Singleton<GUtility>.Me.HideProgessDialog();
                    UFind.Stop();
                    audio.loop = false;
                    audio.volume = 1f;
                    audio.clip = UserFindLoopEnd;
                    audio.Play();
                    StartCoroutine(UserOpponent.DownloadPlayerImage(false));

                    UserMe.SetBorder(PlayerStates.InRoomAs1st);
                    UserOpponent.SetBorder(PlayerStates.InRoomAs2nd);

                    NameOpponent.transform.localScale = new Vector3(0f, 0f, 1f);
                    nametoShow = Singleton<PhotonClient>.Me.APlayerName;
                    // A name with a space becomes the first word, a space, Left(1) of the second
                    // word and a period. Anything longer than 11 characters, for example the
                    // 14-character "Alexandrina M.", goes through Left(11) and Trim.
                    if (nametoShow.Contains(" "))
                    {
                        string[] names = nametoShow.Split(' ');
                        nametoShow = names[0];
                        if (names.Length > 0)
                            nametoShow = nametoShow + " " + names[1].Left(1) + ".";
                    }
                    nametoShow = nametoShow.Length > 11 ? nametoShow.Left(11).Trim() : nametoShow;
                    NameOpponent.text = nametoShow;
                    iTween.ScaleTo(NameOpponent.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce));
                    StartCoroutine(StartCoinAnimation());
                    break;
                }
            // Second-player branch: the same as the first, but the borders are swapped and the
            // opponent name is set directly, without the bounce.
            case PlayerStates.InRoomAs2nd:
                {
                    isJoinRandom = false;
                    isCloseFindPlayer = false;
                    MyDebug.Log("As 2nd Player, Stoping Find:");

                    Singleton<GUtility>.Me.HideProgessDialog();
                    UFind.Stop();
                    audio.loop = false;
                    audio.volume = 1f;
                    audio.clip = UserFindLoopEnd;
                    audio.Play();
                    StartCoroutine(UserOpponent.DownloadPlayerImage(false));

                    UserMe.SetBorder(PlayerStates.InRoomAs2nd);
                    UserOpponent.SetBorder(PlayerStates.InRoomAs1st);

                    nametoShow = Singleton<PhotonClient>.Me.APlayerName;
                    if (nametoShow.Contains(" "))
                    {
                        var names = nametoShow.Split(' ');
                        nametoShow = names[0];
                        if (names.Length > 0)
                            nametoShow = nametoShow + " " + names[1].Left(1) + ".";
                    }
                    nametoShow = nametoShow.Length > 11 ? nametoShow.Left(11).Trim() : nametoShow;
                    NameOpponent.text = nametoShow;
                    StartCoroutine(StartCoinAnimation());
                    break;
                }
            // Reached on a failed connection, on the random-join timeout and on manual back. On
            // manual back only the bot flag and loading icon are reset.
            case PlayerStates.Disconnected:
                {
                    Singleton<GUtility>.Me.IsBotPlay = false;
                    if(!isUFindManualBack)
                    {
                        // Because OpenFindPlayer sets retryCount to 1, a disconnect in random mode
                        // outside FBMatch goes straight to a bot. The retry popup is shown for the
                        // other modes, while FBMatch menus just close the search screen.
                        if (retryCount > 0 && Singleton<PhotonClient>.Me.MPMode.Equals(MultiplayerMode.Random) && !Singleton<GUtility>.Me.GoToMenu.StartsWith("FBMatch"))
                        {
                            isCloseFindPlayer = false;
                            MyDebug.LogWarning("Trying to start AI MP");
                            GetAIDetailNStart();
                            return;
                        }
                        else
                        {
                            Singleton<GUtility>.Me.Alert = AlertType.MPRetryMessgae;
                            MyDebug.Log("Alert Change " + Singleton<GUtility>.Me.Alert + "Player Connected for Retry Message");
                            UFind.Stop();
                            if (!Singleton<GUtility>.Me.GoToMenu.StartsWith("FBMatch"))
                            {
                                Singleton<GUtility>.Me.ShowCustMessage("oops", "playersBusy", "Retry", MessageButtonStyle.OK);
                            }
                            else StartCoroutine(CloseFindPlayer(new ButtonEventArgs()));
                        }
                    }
                    Singleton<GUtility>.Me.LoadingIcon.SetActive(false);
                    break;
                }
        }
    }

    /// <summary>
    /// Builds a bot opponent. PlayerState is set to InRoomAs1st first, so PreStartMP replays the
    /// first-player UI path. If WBGetAIInfo fails, the name becomes "G_" plus the dummy ID, with no
    /// photo.
    /// </summary>
    private void GetAIDetailNStart()
    {
        isCloseFindPlayer = false;
        MyDebug.LogWarning("Creating Details");
        Singleton<GUtility>.Me.IsBotPlay = true;
        string name, photoURL, id;
        string dummyID = Singleton<GUtility>.Me.GetDummyID();
        Singleton<GUtility>.Me.PlayerState = PlayerStates.InRoomAs1st;
        if (!Singleton<WebService>.Me.WBGetAIInfo(out name, out photoURL, out id))
        {
            name = "G_" + dummyID;
            photoURL = string.Empty;
            id = dummyID;
        }
        PreStartMP(id, photoURL, name);
    }

    /// <summary>
    /// Stores the opponent in PhotonClient and adds their ID to MPlayerIDs only once, since FindMP
    /// resets that list per search. It then calls PlayerConnectedEListner with the current state,
    /// so real and bot opponents share one UI path.
    /// </summary>
    private void PreStartMP(string id, string photoUrl, string playerName)
    {
        MyDebug.Log("MultiplayerMenu::PreStartMP => Another player recevied, You are: " + Singleton<GUtility>.Me.PlayerState);
        Singleton<PhotonClient>.Me.APlayerID = id;
        Singleton<PhotonClient>.Me.APlayerFBPUrl = photoUrl;
        Singleton<PhotonClient>.Me.APlayerName = playerName;
        if (!Singleton<PhotonClient>.Me.MPlayerIDs.Contains(Singleton<PhotonClient>.Me.APlayerID))
            Singleton<PhotonClient>.Me.MPlayerIDs.Add(Singleton<PhotonClient>.Me.APlayerID);
        MyDebug.LogWarning("Detail set and Starting Animation and UI setup as : " + Singleton<GUtility>.Me.PlayerState);
        PlayerConnectedEListner(Singleton<GUtility>.Me.PlayerState);
    }
    #endregion

    private IEnumerator StartCoinAnimation()
    {
        MyDebug.Log("Starting Coin Animation: " + Singleton<GUtility>.Me.PlayerState);
        // The back button is disabled for the rest of the intro so the match cannot be left. A
        // valid Facebook user is marked Busy.
        PFindBackButton.SetDisable(true);
        if(Singleton<FBService>.Me.IsValidFB())
            Singleton<WebService>.Me.WBSetUserStatusThread(UserWBStatus.Busy);
        // With a stake, both bets show, the opponent's bounces in over 1 s, and the bet sound
        // plays. Clones of both groups then move to WinValueGrp over 0.5 s. AddCoinComplete starts
        // after 0.4 s and removes the clones 0.1 s later, as they arrive.
        if (Singleton<PhotonClient>.Me.MPBetAmount > 0)
        {

            BetMe.text = Singleton<PhotonClient>.Me.MPBetAmount.ToString();
            BetMeGrp.transform.localScale = new Vector3(1f, 1f, 1f);
            BetOpponent.text = Singleton<PhotonClient>.Me.MPBetAmount.ToString();
            iTween.ScaleTo(BetOpponentGrp, iTween.Hash("x", 1, "y", 1, "time", 1f, "easetype", iTween.EaseType.easeOutBounce));

            yield return StartCoroutine(GameEngine.Wait(1f));

            audio.loop = false;
            audio.volume = 1f;
            audio.clip = BetReceived;
            audio.Play();

            yield return StartCoroutine(GameEngine.Wait(0.1f));

            tmpBetGo1 = Instantiate(BetMeGrp, BetMe.transform.position, BetMeGrp.transform.rotation) as GameObject;
            tmpBetGo2 = Instantiate(BetOpponentGrp, BetOpponentGrp.transform.position, BetOpponentGrp.transform.rotation) as GameObject;
            var posp = WinValueGrp.transform.position;
            
            iTween.MoveTo(tmpBetGo1, iTween.Hash("x", posp.x, "y", posp.y, "time", 0.5f, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(tmpBetGo2, iTween.Hash("x", posp.x, "y", posp.y, "time", 0.5f, "easetype", iTween.EaseType.linear));
            yield return StartCoroutine(GameEngine.Wait(0.4f));
            StartCoroutine(AddCoinComplete());
        }
        else
        {
            BetMeGrp.transform.localScale = new Vector3(0f, 0f, 1f);
            BetOpponentGrp.transform.localScale = new Vector3(0f, 0f, 1f);
            StartCoroutine(AddCoinComplete());
        }
    }

    
    /// <summary>
    /// Shows the pot as twice the stake, so 50 becomes 100. It then takes the stake from the
    /// player's coins and saves them to iCloud, the web service and local progress. After 2.5 s it
    /// starts the game with the Multiplayer game type number as a string.
    /// </summary>
    private IEnumerator AddCoinComplete()
    {
        MyDebug.Log("Coin Animatin Completed: " + Singleton<GUtility>.Me.PlayerState);
        if (Singleton<PhotonClient>.Me.MPBetAmount > 0)
        {
            CenterCoinGroup.transform.localScale = new Vector3(0f, 0f, 1f);
            MPWinValue.text = (Singleton<PhotonClient>.Me.MPBetAmount*2).ToString();
            iTween.ScaleTo(CenterCoinGroup, iTween.Hash("x", 1, "y", 1, "time", 1f, "easetype", iTween.EaseType.easeOutBounce));

            yield return StartCoroutine(GameEngine.Wait(0.1f));
            
            if (tmpBetGo1 != null)
            {
                Destroy(tmpBetGo1);
            }

            if (tmpBetGo2 != null)
            {
                Destroy(tmpBetGo2);
            }
        }

        // Random matches take MPBetAmount. Any other mode takes the challenge bet ChResFBBet
        // instead.
        if (Singleton<PhotonClient>.Me.MPMode.Equals(MultiplayerMode.Random))
        {
            Singleton<GUtility>.Me.PProgress.Coins -= Singleton<PhotonClient>.Me.MPBetAmount;
        }
        else
        {
            Singleton<GUtility>.Me.PProgress.Coins -= Singleton<GUtility>.Me.ChResFBBet;
        }
        
        Singleton<GUtility>.Me.SetDataToiCould();
        Singleton<WebService>.Me.WBSetCoinThread();
        Singleton<GUtility>.Me.SavePProgres();

        yield return StartCoroutine(GameEngine.Wait(2.5f));

        Singleton<GUtility>.Me.LoadingIcon.SetActive(false);
        Singleton<GUtility>.Me.StartGame(new ButtonEventArgs(this, ((int)GameType.Multiplayer).ToString(), gameObject));
    }

    private void AddCoinsToMP(float value)
    {
        
    }



    #region MultiPlayer Selection

    /// <summary>
    /// Only starts the Photon connection. The room join happens later, in the JoiningRoom branch,
    /// so JoinType must be set before this call.
    /// </summary>
    private void ConnectMP()
    {
        MyDebug.Log("MultiplayerMenu::ConnectMP => Trying to connect with photon");
        MyDebug.Log("MultiplayerMenu::ConnectMP => Photon State: " + Singleton<PhotonClient>.Me.Manager.State);
        Singleton<PhotonClient>.Me.ConnectPhoton();
    }

    /// <summary>
    /// Arms the 10 s timeout in Update before connecting.
    /// </summary>
    private void ConnectJoinRandom()
    {
        Singleton<GUtility>.Me.JoinType = MPJoinType.Random;
        isJoinRandom = true;
        randTimer = 0f;
        ConnectMP();
    }

    private void ConnectJoinFixRoom(ButtonEventArgs args)
    {
        MyDebug.Log("FJR: Start");
        Singleton<GUtility>.Me.JoinType = MPJoinType.JoinFixed;
        ConnectMP();
    }

    private void ConnectCreateFixRoom(ButtonEventArgs args)
    {
        MyDebug.Log("FCR: Start");
        Singleton<GUtility>.Me.JoinType = MPJoinType.CreateFixed;
        ConnectMP();
    }

    /// <summary>
    /// Fills in the player's own Facebook card, skipping any empty ID, name or photo URL. A name
    /// with a space becomes "First L."; a single word longer than 11 characters goes through
    /// Left(11) and gets "..." added, with no Trim.
    /// </summary>
    public void SetMyInfo()
    {
        if (!string.IsNullOrEmpty(Singleton<GUtility>.Me.PProgress.MyFBInfo.ID))
        {
            MyFBImgDetail.FBID = Singleton<GUtility>.Me.PProgress.MyFBInfo.ID;
        }

        if (!string.IsNullOrEmpty(Singleton<GUtility>.Me.PProgress.MyFBInfo.Name))
        {
            string nametoShow = Singleton<GUtility>.Me.PProgress.MyFBInfo.Name;
            if (nametoShow.Contains(" "))
            {
                var names = nametoShow.Split(' ');
                nametoShow = names[0];
                if (names.Length > 0)
                    nametoShow = nametoShow + " " + names[1].Left(1) + ".";
            }
            else
            {
                nametoShow = nametoShow.Length > 11 ? nametoShow.Left(11) + "..." : nametoShow;
            }
            MyFBImgDetail.FBName.text = nametoShow;
        }

        if (!string.IsNullOrEmpty(Singleton<GUtility>.Me.PProgress.MyFBInfo.PhotoURL))
        {
            MyFBImgDetail.URL = Singleton<GUtility>.Me.PProgress.MyFBInfo.PhotoURL;
            StartCoroutine(MyFBImgDetail.DownloandMyImage(true));
        }

    }
    #endregion

    /// <summary>
    /// Hides the selection screen, then hands control back to the main menu.
    /// </summary>
    private IEnumerator CloseMultiplayer(ButtonEventArgs args)
    {
        yield return StartCoroutine(HideMultiplayer(args));

        SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "ShowMainMenu"));

        ZENVINIAHandler.HideChallengeScreen();
    }

    /// <summary>
    /// Data "1" means the caller is another multiplayer screen, so the main menu is not hidden and
    /// its 0.1 s wait is skipped. The panel is shown full size under a fade so the translators can
    /// refresh with the online count, then shrunk to zero and punched in.
    /// </summary>
    private IEnumerator ShowMultiplayer(ButtonEventArgs args)
    {
        MyDebug.Log("CL: " + GameEngine.CurrentLayer + ", LL: " + Singleton<GUtility>.Me.LastLayer);

        if (!Singleton<RemoteNotiManager>.Me.CheckPushON())
            MyDebug.Log("Remote Puush OFF Please On");
        else
            MyDebug.Log("Remote Puush On, Grate!");

        MyDebug.Log("MsgLastLayer: " + Singleton<GUtility>.Me.ShowMsgLastLayer + ", CL: " + GameEngine.CurrentLayer);

        // The "Wait" layer blocks input during the transition, but an open custom popup keeps its
        // layer so it stays in control.
        if (!Singleton<GUtility>.Me.IsCustPopupOn)
            GameEngine.CurrentLayer = "Wait";

        MyDebug.Log("MsgLastLayer: " + Singleton<GUtility>.Me.ShowMsgLastLayer + ", CL: " + GameEngine.CurrentLayer);
        MyDebug.Log("Hide Banner");
        MPCoinsButton.SetDisable(false);
        SetMyInfo();

        Singleton<GUtility>.Me.CheckFBIDnName();
        if (!args.Data.Equals("1"))
        {
            SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideMainMenu"));
            yield return StartCoroutine(GameEngine.Wait(0.1f));
        }

        Singleton<GUtility>.Me.FadeInFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.08f));

        Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(MPSelePunchInOut);
        MPSeleParent.SetActive(true);

        MPSeleTTrans = MPSeleParent.transform.GetComponentsInChildren<TextTranslator>();
        int count = Singleton<WebService>.Me.WBConcurrentUsers();
        PlayerOnLineCountTT.textToInsert[0] = count.ToString();
        foreach (TextTranslator tt in MPSeleTTrans)
        {
            tt.Refresh();
        }

        yield return StartCoroutine(GameEngine.Wait(0.1f));

        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(MPSelePunchInOut);
        Singleton<GUtility>.Me.FadeOutFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.08f));

        Singleton<GUtility>.Me.CurMenu = Menus.MPSelection;
        // With a custom popup open, "Multiplayer" is saved as the layer to return to and the popup
        // layer stays current.
        if (Singleton<GUtility>.Me.IsCustPopupOn)
        {
            Singleton<GUtility>.Me.ShowMsgLastLayer = "Multiplayer";
            GameEngine.CurrentLayer = "Custom Popup";
        }
        else
        {
            GameEngine.CurrentLayer = "Multiplayer"; /* Break From EngineState Change */
        }

        StartCoroutine(Singleton<GUtility>.Me.PunchInObjects(MPSelePunchInOut, true));

        if (Singleton<FBService>.Me.IsValidFB())
            Singleton<WebService>.Me.WBSetUserStatusThread(UserWBStatus.Free);
        Singleton<GUtility>.Me.isAMWPFMPChallengeScreen = true;
        if (Singleton<GUtility>.Me.IsCustPopupOn)
        {
            Singleton<GUtility>.Me.ShowMsgLastLayer = "Multiplayer";
            GameEngine.CurrentLayer = "Custom Popup";
        }
        else
        {
            GameEngine.CurrentLayer = "Multiplayer"; /* Break From EngineState Change */
        }

        // Polls StartChallengeScreen every 2 s until the challenge handler reports it is
        // initialized.
        InvokeRepeating("StartChallengeScreen", 0f, 2f);

        Singleton<GUtility>.Me.OnScreenChange("Multiplayer", "Open");

        Singleton<GUtility>.Me.ShowBannerMenu();
    }

    /// <summary>
    /// Stops the challenge polling first, so the challenge screen cannot reappear after the hide.
    /// The "MMes" layer is left in place; otherwise input waits. The header and selection punch out
    /// together, and only the selection punch is awaited.
    /// </summary>
    private IEnumerator HideMultiplayer(ButtonEventArgs args)
    {
        CancelInvoke("StartChallengeScreen");
        if (!GameEngine.CurrentLayer.Equals("MMes"))
        {
            GameEngine.CurrentLayer = "Wait";
        }

        StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(MainPunchInOut, 0f, 0.1f));
        yield return StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(MPSelePunchInOut, 0.0f, 0.1f));

        ZENVINIAHandler.HideChallengeScreen();
        MPSeleParent.SetActive(false);
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(MPSelePunchInOut);
        Singleton<GUtility>.Me.OnScreenChange("Multiplayer", "Closed");
    }

    /// <summary>
    /// Cancels its own repeat as soon as the handler is ready, so the challenge screen is shown
    /// once. The banner is requested on every tick.
    /// </summary>
    private void StartChallengeScreen()
    {
        if (ZENVINIAHandler.IsInitialized())
        {
            CancelInvoke("StartChallengeScreen");
            MyDebug.LogWarning("ChallengeRankingType.HighscoreAdditive");
            Singleton<GUtility>.Me.isAMWPFMPChallengeScreen = true;
            ZENVINIAHandler.ShowChallengeScreen(ZENVINIA.ChallengeRankingType.HighscoreAdditive, null);
        }
        Singleton<GUtility>.Me.ShowBannerMenu();
    }

    private void EnableMPButtons()
    {
        RandButton.SetDisable(false);
        FBButton.SetDisable(false);
        BackButton.SetDisable(false);
    }
    #region Find Player
    /// <summary>
    /// Friend-match entry: it titles the screen "playWithFriends" and runs FindMP. Unlike
    /// OpenFindPlayer, it never calls ConnectJoinRandom.
    /// </summary>
    private void StartFBMP(int bet)
    {
        GameEngine.CurrentLayer = "Wait";
        FindUFTTrans.key = "playWithFriends";
        FindUFTTrans.Refresh();
        isFBMP = true;
        StartCoroutine(FindMP(bet));
    }

    /// <summary>
    /// Quits at once when ShowInternetConnection returns false. Otherwise it resets the per-search
    /// state: PlayerState Disconnected, a new MPlayerIDs list and isCloseFindPlayer set. It then
    /// animates the search screen in and only sets the "RandomMatch" layer at the end.
    /// </summary>
    private IEnumerator FindMP(int bet)
    {
        if (!Singleton<GUtility>.Me.ShowInternetConnection())
            yield break;

        Singleton<GUtility>.Me.OnScreenChange("FindMP", "Open");
        MPCoinsButton.SetDisable(true);
        isCloseFindPlayer = true;
        Singleton<BGSound>.Me.PauseBGMusic();
        MyDebug.Log("Hide Banner");
        Singleton<GUtility>.Me.HideMMes(new ButtonEventArgs());
        Singleton<GUtility>.Me.CheckFBIDnName();

        BetMe.text = string.Empty;
        BetOpponent.text = string.Empty;

        isUFindManualBack = false;
        GameEngine.CurrentLayer = "Wait";
        Singleton<GUtility>.Me.PlayerState = PlayerStates.Disconnected;
        Singleton<PhotonClient>.Me.MPlayerIDs = new List<string>();

        MPWinValue.text = string.Empty;

        CenterCoinGroup.SetActive(true);

        // A positive bet shows the player's own stake. A zero bet hides the centre coins and both
        // bet groups, since nothing is staked.
        if (bet > 0)
        {
            BetMe.text = bet.ToString();
            BetMeGrp.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            CenterCoinGroup.transform.localScale = new Vector3(0f, 0f, 1f);
            BetMeGrp.transform.localScale = new Vector3(0f, 0f, 1f);
            BetOpponentGrp.transform.localScale = new Vector3(0f, 0f, 1f);
            BetMe.text = string.Empty;
            BetOpponent.text = string.Empty;
        }

        CurMPPoints.text = Singleton<GUtility>.Me.PProgress.MultiplayerPoints.ToString();

        Singleton<GUtility>.Me.FadeInFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.09f));
        Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(RandomPunchInOut);
        MPFindParent.SetActive(true);

        string nametoShow = Singleton<GUtility>.Me.PProgress.MyFBInfo.Name;
        if (nametoShow.Contains(" "))
        {
            var names = nametoShow.Split(' ');
            nametoShow = names[0];
            if (names.Length > 0)
                nametoShow = nametoShow + " " + names[1].Left(1) + ".";
        }
        nametoShow = nametoShow.Length > 11 ? nametoShow.Left(11).Trim() : nametoShow;
        NameMe.text = nametoShow;

        UserMe.SetBorder(PlayerStates.Disconnected);
        StartCoroutine(UserMe.DownloadPlayerImage(true));

        NameOpponent.text = string.Empty;
        UserOpponent.SetBorder(PlayerStates.Disconnected);

        FindTTrans = MPFindParent.transform.GetComponentsInChildren<TextTranslator>();
        foreach (TextTranslator tt in FindTTrans)
        {
            tt.Refresh();
        }

        // Waits a frame so the refreshed translators lay out before the panel shrinks for the
        // punch-in.
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(GameEngine.Wait(0.1f));

        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(RandomPunchInOut);
        Singleton<GUtility>.Me.FadeOutFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.09f));

        StartCoroutine(Singleton<GUtility>.Me.PunchInObjects(MainPunchInOut, true));
        yield return StartCoroutine(Singleton<GUtility>.Me.PunchInObjects(RandomPunchInOut, true));
        yield return StartCoroutine(GameEngine.Wait(0.29f));

        if (!isFBMP)
        {
            audio.loop = true;
            audio.volume = 0.5f;
            audio.clip = UserFindLoop;
            audio.Play();
            UFind.Play();
        }
        else
        {
            UFind.Stop();
            StartCoroutine(UserOpponent.DownloadPlayerImage(false));
        }

        Singleton<GUtility>.Me.OnScreenChange("FindMP", "Open");

        yield return new WaitForSeconds(0.29f);
        // Fun liners start only after the screen is in place. HideFindPlayer cancels them.
        InvokeRepeating("GetRandFunLiner", FunLinerStartAfter-1, FunLinerChangeAfter);

        GameEngine.CurrentLayer = "RandomMatch";
        Singleton<GUtility>.Me.CurMenu = Menus.MPFind;

        Singleton<GUtility>.Me.ShowBannerMenu();
    }

    /// <summary>
    /// Goes from the selection to the bet screen in random mode. "RandomFind" makes a cancel return
    /// to the selection screen.
    /// </summary>
    private IEnumerator RandomBet(ButtonEventArgs args)
    {
        if (!Singleton<GUtility>.Me.ShowInternetConnection())
            yield break;
        yield return StartCoroutine(HideMultiplayer(new ButtonEventArgs()));
        playType = BetFor.Random;
        betScreenDestination = "RandomFind";
        yield return StartCoroutine(ShowBetScreen(new ButtonEventArgs()));
    }

    private IEnumerator OpenFindPlayer(ButtonEventArgs args)
    {
        // Starting at 1 arms the bot fallback for the first disconnect in random mode.
        retryCount = 1;
        GameEngine.CurrentLayer = "Wait";
        MyDebug.Log("Random Bet Value: " + betAmount);
        FindUFTTrans.key = "findingOpponent";
        FindUFTTrans.Refresh();

        isUFindManualBack = false;
        isFBMP = false;
        
        Singleton<GUtility>.Me.GoToMenu = string.Empty;
        Singleton<GUtility>.Me.JoinType = MPJoinType.None;
        PFindBackButton.SetDisable(false);
        // The search screen animates in fully before ConnectJoinRandom starts the connection and
        // its 10 s timeout.
        yield return StartCoroutine(FindMP(betAmount));
        ConnectJoinRandom();

        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// isUFindManualBack is set before StopFindPlayer, so the Disconnected state that follows only
    /// resets flags. It also restores music, stops fun liners and sound, and empties the fun liner
    /// text after the panel is gone.
    /// </summary>
    private IEnumerator HideFindPlayer(ButtonEventArgs args)
    {
        MPCoinsButton.SetDisable(false);
        if (!Singleton<GUtility>.Me.IsCustPopupOn)
        {
            GameEngine.CurrentLayer = "Wait";
        }
        Singleton<BGSound>.Me.ResumeBGMusic();
        CancelInvoke("GetRandFunLiner");
        isUFindManualBack = true;
        MyDebug.LogWarning("Trying to stop Find MPR");
        Singleton<PhotonClient>.Me.StopFindPlayer();
        audio.Stop();
        Singleton<GUtility>.Me.LoadingIcon.SetActive(false);
        StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(MainPunchInOut, 0f, 0.1f));
        yield return StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(RandomPunchInOut, 0f, 0.1f));
        yield return StartCoroutine(GameEngine.Wait(0.2f));

        MPFindParent.SetActive(false);
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(RandomPunchInOut);
        FunlinerText.text = string.Empty;
    }

    /// <summary>
    /// Does nothing once a match has started. Otherwise it hides the search screen, marks a valid
    /// Facebook user Free again and returns to the selection with Data "1".
    /// </summary>
    private IEnumerator CloseFindPlayer(ButtonEventArgs args)
    {
        if (!isCloseFindPlayer)
            yield break;
        isCloseFindPlayer = true;
        yield return StartCoroutine(HideFindPlayer(args));
        if (Singleton<FBService>.Me.IsValidFB())
            Singleton<WebService>.Me.WBSetUserStatusThread(UserWBStatus.Free);
        args.Data = "1";
        yield return StartCoroutine(ShowMultiplayer(args));
    }
    #endregion
    #region FB Friend Challange With FB Friend
    /// <summary>
    /// Without a valid Facebook session, the Facebook flow is started. With one, the selection hide
    /// is started but not awaited, and the friend list is opened.
    /// </summary>
    private IEnumerator CheckFB(ButtonEventArgs args)
    {
        if (!Singleton<GUtility>.Me.ShowInternetConnection())
            yield break;
        if (Singleton<FBService>.Me.IsValidFB())
        {
            StartCoroutine(HideMultiplayer(args));
            GameEngine.CurrentLayer = "Wait";
            yield return StartCoroutine(GameEngine.Wait(0f));
            StartCoroutine(ShowFBFrends(args));
        }
        else
        {
            yield return StartCoroutine(GameEngine.Wait(0f));
            Singleton<FBService>.Me.GetFBMP();
        }
    }

    /// <summary>
    /// On resume, OnApplicationPauseCoro waits 15 frames, then rebuilds the friend list if it was
    /// the current menu.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            StartCoroutine("OnApplicationPauseCoro");
        }
    }

    private IEnumerator OnApplicationPauseCoro()
    {
        for (var i = 0; i < 15; i++)
        {
            yield return new WaitForEndOfFrame();
        }
        if (Singleton<GUtility>.Me.CurMenu == Menus.MPFBList)
        {
            Debug.Log("OnApplicationPauseCoro");
            StartCoroutine(ShowFBFrends(new ButtonEventArgs()));
        }
    }

    /// <summary>
    /// Tears down the old friend rows before rebuilding. The message reads "getFBList" until
    /// PopulateFriends sets the outcome. The scroll is reset to zero bounds and its default place
    /// before UpdateFriendList runs.
    /// </summary>
    private IEnumerator ShowFBFrends(ButtonEventArgs args)
    {
        Singleton<GUtility>.Me.HideProgessDialog();
        yield return StartCoroutine(HideMultiplayer(args));


        for (int i = 0; i < fbFrinedObjects.Count; i++)
        {
            Destroy(fbFrinedObjects[i]);
        }
        fbFrinedObjects.Clear();

        FBListMessage.key = "getFBList";
        MyFBImgDetail.FBID = Singleton<GUtility>.Me.PProgress.MyFBInfo.ID;
        string nametoShow = Singleton<GUtility>.Me.PProgress.MyFBInfo.Name;
        if (nametoShow.Contains(" "))
        {
            var names = nametoShow.Split(' ');
            nametoShow = names[0];
            if (names.Length > 0)
                nametoShow = nametoShow + " " + names[1].Left(1) + ".";
        }
        else
        {
            nametoShow = nametoShow.Length > 11 ? nametoShow.Left(11) + "..." : nametoShow;
        }
        MyFBImgDetail.FBName.text = nametoShow;
        MyFBImgDetail.URL = Singleton<GUtility>.Me.PProgress.MyFBInfo.PhotoURL;
        StartCoroutine(MyFBImgDetail.DownloandMyImage(true));

        Singleton<GUtility>.Me.FadeInFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.09f));

        Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(FBPunchInOut);
        MPFBListParent.SetActive(true);
        MessageGroup.SetActive(true);

        FBFriTTrans = MPFBListParent.transform.GetComponentsInChildren<TextTranslator>();
        foreach (TextTranslator tt in FBFriTTrans)
        {
            tt.Refresh();
        }
        FBListMessage.Refresh();
        yield return new WaitForEndOfFrame();

        yield return StartCoroutine(GameEngine.Wait(0.1f));
        Singleton<GUtility>.Me.CurMenu = Menus.MPFBList;
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(FBPunchInOut);
        Singleton<GUtility>.Me.FadeOutFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.09f));

        yield return StartCoroutine(Singleton<GUtility>.Me.PunchInObjects(FBPunchInOut, true));
        yield return StartCoroutine(GameEngine.Wait(0.54f));

        Scrol.Boundry = new Vector4(0f, 0f, 0f, 0f);
        Scrol.PlacetoDefaultLoaction();

        StartCoroutine(UpdateFriendList());

        SetMyInfo();

        // The layer becomes "FBFriends" unless a message is up or the main menu's last layer is
        // already "FBFriends".
        if(!GameEngine.CurrentLayer.Equals("MMes") && !Singleton<GUtility>.Me.MMLastLayer.Equals("FBFriends"))
        {
            GameEngine.CurrentLayer = "FBFriends";
        }
        Singleton<GUtility>.Me.OnScreenChange("FBFriends", "Open");
        MyDebug.Log("Show FB Friends: " + GameEngine.CurrentLayer);
        Singleton<GUtility>.Me.CurMenu = Menus.MPFBList;
        Singleton<GUtility>.Me.ShowBannerMenu();
    }

    private IEnumerator HideFBFrends(ButtonEventArgs args)
    {
        GameEngine.CurrentLayer = "Wait";
        Scrol.CheckScrollOff();
        MessageGroup.SetActive(false);
        yield return StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(FBPunchInOut, 0f, 0.1f));
        yield return StartCoroutine(GameEngine.Wait(0.2f));
        MPFBListParent.SetActive(false);
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(FBPunchInOut);
        Singleton<GUtility>.Me.OnScreenChange("FBFriends", "Closed");
    }

    /// <summary>
    /// After the list hides, CloseFindPlayer brings back the selection, unless isCloseFindPlayer is
    /// cleared.
    /// </summary>
    private IEnumerator CloseFBFrends(ButtonEventArgs args)
    {
        yield return StartCoroutine(HideFBFrends(args));
        StartCoroutine(CloseFindPlayer(args));
    }

    /// <summary>
    /// Shows the progress dialog and yields once, so it can appear before WBGetFriendList returns
    /// its list, then builds the rows.
    /// </summary>
    private IEnumerator UpdateFriendList()
    {
        Singleton<GUtility>.Me.ShowProgessDialog(string.Empty, string.Empty);
        yield return StartCoroutine(GameEngine.Wait(0f));
        fbFriends = Singleton<WebService>.Me.WBGetFriendList();
        PopulateFriends();
    }

    private void PopulateFriends()
    {
        MessageGroup.SetActive(false);
        GameObject go;
        FBFriendSetup fbfs;
        Vector3 initPos = new Vector3(0f, FriendStartPos, 0f);
        // ShowFBFrends has just emptied fbFrinedObjects, so this shows "noFriendsPlaying". Each
        // row added below hides the message again, so it stays visible only when the list is
        // empty.
        if (fbFrinedObjects.Count <= 0)
        {
            MessageGroup.SetActive(true);
            FBListMessage.key = "noFriendsPlaying";
            FBListMessage.Refresh();
        }
        else
        {
            MessageGroup.SetActive(false);
        }

        fbFriends.Sort();
        foreach (FBUser user in fbFriends)
        {
            go = Instantiate(FriendPrefab);
            go.transform.parent = FriendPH;
            go.transform.localPosition = initPos;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.SetActive(true);

            fbfs = go.GetComponent<FBFriendSetup>();
            fbfs.FBID = user.ID;

            // Names longer than 8 characters are cut to the first word. If that is still longer
            // than 8, Left(6) is used and "..." added: "Christopher Lee" becomes "Christopher",
            // then Left(6) plus "...".
            string nametoShow = user.Name;
            if (nametoShow.Length > 8)
                nametoShow = nametoShow.Split(' ')[0];
            nametoShow = nametoShow.Length > 8 ? nametoShow.Left(6) + "..." : nametoShow;
            fbfs.FBName.text = nametoShow;

            fbfs.URL = user.PhotoURL;

            fbfs.BTN.SetDisable(false);
            fbfs.BTN.SetSelcted(false);
            fbfs.ChallTextTT.Refresh();
            StartCoroutine(fbfs.DownloandMyImage(false));

            fbFrinedObjects.Add(go);
            initPos -= new Vector3(0f, FriendDist, 0f);

            MessageGroup.SetActive(false);
        }

        Singleton<GUtility>.Me.HideProgessDialog();
        SetScrollBoundry();
    }

    /// <summary>
    /// Zero rows turns scrolling off. More than 3 rows sets the limit to -(count - 3) × FriendDist,
    /// so 5 rows 1.2 apart give -2.4. One to three rows keep the zero bounds set in ShowFBFrends.
    /// </summary>
    private void SetScrollBoundry()
    {
        if (fbFrinedObjects.Count <= 0)
        {
            Scrol.Boundry = new Vector4(0f, 0f, 0f, 0f);
            Scrol.CheckScrollOff();
        }
        else if (fbFrinedObjects.Count > 3)
        {
            float boundry = fbFrinedObjects.Count - 3;
            boundry *= FriendDist;
            boundry = -boundry;
            Scrol.Boundry = new Vector4(0f, 0f, boundry, 0f);
            Scrol.CheckScrollOn();
        }
    }

    private void FBInvites(ButtonEventArgs args)
    {
        Singleton<FBService>.Me.InviteFBFriends();
    }

    /// <summary>
    /// Logs out of Facebook, then closes the list back toward the selection screen.
    /// </summary>
    private void FBLogout(ButtonEventArgs args)
    {
        PluginManager.FacebookLogout();
        StartCoroutine(CloseFBFrends(args));
    }

    #endregion

    #region Bet Screen
    /// <summary>
    /// After hiding, a friend challenge goes back to the friend list and the random or selection
    /// flows go to the selection with Data "1".
    /// </summary>
    private IEnumerator CloseBetScreen(ButtonEventArgs args)
    {
        MyDebug.LogWarning("Bet Close");
        yield return StartCoroutine(HideBetScreen(args));
        if (betScreenDestination.Equals("FBFriendList"))
        {
            yield return StartCoroutine(ShowFBFrends(new ButtonEventArgs()));
        }
        else if (betScreenDestination.Equals("ShowMultiplayer") || betScreenDestination.Equals("RandomFind"))
        {
            args.Data = "1";
            yield return StartCoroutine(ShowMultiplayer(args));
        }
    }

    private IEnumerator ShowBetScreen(ButtonEventArgs args)
    {
        GameEngine.CurrentLayer = "Wait";
        // StoreVia is cleared so that a store visit made before this screen cannot trigger
        // CheckEnoughCoin.
        Singleton<GUtility>.Me.StoreVia = StoreOrigan.None;
        Singleton<GUtility>.Me.FadeInFakeTint(0.05f);
        Singleton<GUtility>.Me.CurMenu = Menus.BetScreen;

        yield return StartCoroutine(GameEngine.Wait(0.09f));

        Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(BetPunchInOut);
        MPBetParent.SetActive(true);

        MPBetTTrans = MPBetParent.transform.GetComponentsInChildren<TextTranslator>();
        foreach (TextTranslator tt in MPBetTTrans)
        {
            tt.Refresh();
        }

        yield return StartCoroutine(GameEngine.Wait(0.1f));

        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(BetPunchInOut);
        Singleton<GUtility>.Me.FadeOutFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.09f));
        StartCoroutine(Singleton<GUtility>.Me.PunchInObjects(MainPunchInOut, true));
        yield return StartCoroutine(Singleton<GUtility>.Me.PunchInObjects(BetPunchInOut, true));
        yield return StartCoroutine(GameEngine.Wait(0.54f));

        if (Singleton<FBService>.Me.IsValidFB())
            Singleton<WebService>.Me.WBSetUserStatusThread(UserWBStatus.Free);

        GameEngine.CurrentLayer = "BetScreen";

        Singleton<GUtility>.Me.OnScreenChange("BetScreen", "Open");

        Singleton<GUtility>.Me.ShowBannerMenu();
    }

    private IEnumerator HideBetScreen(ButtonEventArgs args)
    {
        // The layer is left alone while a message or custom popup owns the input.
        if (!GameEngine.CurrentLayer.Equals("MMes") && !Singleton<GUtility>.Me.IsCustPopupOn)
        {
            GameEngine.CurrentLayer = "Wait";
        }

        StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(MainPunchInOut, 0f, 0.1f));
        yield return StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(BetPunchInOut, 0.0f, 0.1f));
        yield return StartCoroutine(GameEngine.Wait(0.2f));
        MPBetParent.SetActive(false);
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(BetPunchInOut);

        Singleton<GUtility>.Me.OnScreenChange("BetScreen", "Closed");
    }

    /// <summary>
    /// With no connection, the bet screen closes. TryParse leaves betAmount at 0 if Data is not a
    /// number. Too few coins saves the arguments in ebArgs and shows the not-enough-coin popup,
    /// whose answer reaches AidemPopupClicked; otherwise the bet runs at once.
    /// </summary>
    private IEnumerator BetWith(ButtonEventArgs args)
    {
        Singleton<GUtility>.Me.StoreVia = StoreOrigan.None;

        if (!Singleton<GUtility>.Me.ShowInternetConnection())
        {
            StartCoroutine(CloseBetScreen(args));
            yield break;
        }

        betAmount = 0;
        int.TryParse(args.Data, out betAmount);
        if (Singleton<GUtility>.Me.PProgress.Coins < betAmount)
        {
            ebArgs = new ButtonEventArgs(args);
            Singleton<GUtility>.Me.NotEnoughCoin("continueGame");
            MyDebug.Log("Alert Change " + Singleton<GUtility>.Me.Alert + "Bet With");
        }
        else
        {
            yield return StartCoroutine(ExecuteBet(args));
        }
    }

    /// <summary>
    /// A random bet leaves the bet screen and starts the search with a copy of the arguments. A
    /// friend challenge sends it without waiting, then CloseBetScreen returns to the friend list.
    /// </summary>
    private IEnumerator ExecuteBet(ButtonEventArgs args)
    {
        MyDebug.LogWarning("Bet Start");
        if (playType.Equals(BetFor.Random))
        {
            yield return StartCoroutine(HideBetScreen(args));
            yield return StartCoroutine(OpenFindPlayer(new ButtonEventArgs(args.Sender, args.Data, args.Container)));
        }
        else if (playType.Equals(BetFor.FriendChallenge))
        {
            GameEngine.CurrentLayer = "FBFriends";
            StartCoroutine(Singleton<WebService>.Me.WBSendChallenge(challengeID, betAmount));
            yield return StartCoroutine(CloseBetScreen(args));
        }
    }

    /// <summary>
    /// Disables the challenged friend's button, records their ID for ExecuteBet, and swaps the
    /// friend list for the bet screen.
    /// </summary>
    private IEnumerator SendChallange(ButtonEventArgs args)
    {
        GameObject sender = args.ExtraGameObject;
        var fbfs = sender.GetComponent<FBFriendSetup>();
        fbfs.BTN.SetDisable(true);
        playType = BetFor.FriendChallenge;
        betScreenDestination = "FBFriendList";
        challengeID = fbfs.FBID;
        yield return StartCoroutine(HideFBFrends(new ButtonEventArgs()));
        yield return StartCoroutine(ShowBetScreen(new ButtonEventArgs()));
    }

    #endregion

    #region FunLiner
    /// <summary>
    /// Skips a null or empty list. It draws again while the pick equals the last one and there are
    /// two or more lines, so a single-line list always returns index 0.
    /// </summary>
    public void GetRandFunLiner()
    {
        if (Singleton<GUtility>.Me.FunlinersData == null)
        {
            return;
        }

        if (Singleton<GUtility>.Me.FunlinersData.Count <= 0)
        {
            return;
        }

        do
        {
            randFLIndex = Random.Range(0, Singleton<GUtility>.Me.FunlinersData.Count);
        } while (randFLIndex == lastRandFLIIndex && Singleton<GUtility>.Me.FunlinersData.Count > 1);
        lastRandFLIIndex = randFLIndex;

        randFunLiners = Singleton<GUtility>.Me.FunlinersData[randFLIndex];

        SetFunLiner(randFunLiners);
    }


    /// <summary>
    /// Greedy wrap: each word adds its length plus one. When the total goes over MaxChar4FunLiner,
    /// the word starts a new line and the count restarts at that word. With a limit of 24, words of
    /// 10, 8 and 7 characters give 11, then 20, then 28, so the third word wraps and the count
    /// becomes 8.
    /// </summary>
    public void SetFunLiner(string data)
    {
        string[] tempWords = data.Split(' ');
        int charCount = 0;
        string modifiedfl = string.Empty;
        foreach(string word in tempWords)
        {
            
            string trm = word.Replace("{0}", string.Empty);
            trm = trm.Replace("{1}", string.Empty);
            charCount += trm.Length + 1;

            if (charCount > MaxChar4FunLiner)
            {
                charCount = trm.Length + 1;
                modifiedfl += "\n" + word + " ";
            }
            else
            {
                modifiedfl += word + " ";
            }
        }
        // string.Format replaces {0} and {1} with the opening and closing colour tags, colouring
        // the marked answer.
        modifiedfl = string.Format(modifiedfl, "<color=#" + FunLinerAnsColorHex + ">", "</color>");

        FunlinerText.text = "<color=#0000FF>Enjoy these funliners while you wait...</color>" + "\n\n" + modifiedfl;
    }
    #endregion
}
