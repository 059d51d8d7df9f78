/*
 * Drives the end-of-game screen for single-player and networked matches. ShowGameOver is the entry
 * point. It fills in the multiplayer names, scores and win/lose layout, then starts
 * BackToGameOver, which tweens the panels in, fills translated texts and registers icons. After
 * that it plays the bet-coin animation, records best scores, pays rewards through CheckReward and
 * GiveMPPoints, and shows ads. A second group of methods runs the rematch handshake over Photon
 * events. Five bool flags hold that state between the button handler, the remote notifications and
 * the screen's visibility.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using GarviZoTranslator;
using IxlaVel.Gaming.Engine;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public partial class GameOverMenu : MonoBehaviour
{
    private bool shareBestScore;
    /// <summary>
    /// Point margin of a won multiplayer match. It is set in ShowGameOver, forced to 0 on loss or
    /// draw, and later added to MultiplayerPoints by GiveMPPoints.
    /// </summary>
    private int pointDif;
    private AudioSource audio;
    public TextMesh Coins;
    public GameObject GRRegular;
    public GameObject GRMultiplayer;
    public GameObject GameOverParentObj;
    /// <summary>
    /// Icons that UnregisterIcons switches back on; null entries are skipped.
    /// </summary>
    public GameObject[] PMIntraIcon;

    #region SinglePlayerVariables

    [Space(20)]
    public TextMesh Score;

    public TextMesh BestScore;
    public GameObject SPEarnCoinGroup;
    public TextMesh EarnedCoinTM;

    #endregion SinglePlayerVariables

    [Space(10)]
    #region BottomButtons

    public GameObject MPButton;
    public GameObject MoreGames;
    public GameObject FreeCashButton;
    public TextMesh FreeCashText;

    #endregion BottomButtons

    #region TranslatableTextMesh
    [Space(5)]
    public TextTranslator SPGameOverTitleTT;
    public TextTranslator CurscoreTT;
    public TextTranslator HighscoreTT;
    public TextTranslator EarnedCoinTT;
    public TextTranslator SPTitleTT;
    public TextTranslator ShareScoreTT;
    public TextTranslator SwitchToTT;
    public TextTranslator ModeTT;
    public TextTranslator MultiPlayerTT;
    public TextTranslator GetTT;
    public TextTranslator FreeTT;
    public TextTranslator MoreGamesTT;

    public TextMesh CurscoreTM;
    public TextMesh HighscoreTM;
    public TextMesh SPTitleTM;
    public TextMesh ShareScoreTM;
    public TextMesh SwitchToTM;
    public TextMesh ModeTM;
    public TextMesh MultiPlayerTM;
    public TextMesh GetTM;
    public TextMesh FreeTM;
    public TextMesh MoreGamesTM;

    #endregion TranslatableTextMesh

    [Space(5)]
    public AudioClip HighscoreBeat;

    #region MultiplayerVariables

    [Space(20)]
    public GameObject MeNameScoreGrp;

    public GameObject MeWinValueGrp;
    public TextMesh MeWinValue;
    public TextMesh MeName;
    public TextMesh MeScore;
    public MPUserFind MeImage;

    [Space(5)]
    public GameObject OpNameScoreGrp;

    public GameObject OpWinValueGrp;
    public TextMesh OpWinValue;
    public TextMesh OpName;
    public TextMesh OpScore;
    public MPUserFind OpImage;

    #endregion MultiplayerVariables

    [Space(10)]
    public Button RestartButton;

    #region GameResult
    public GameObject GameResult;
    public TextMesh GameResultTM;
    public Color WinColor;
    public Color LooseColor;
    #endregion

    #region CoinReward
    [Space(10)]
    public GameObject RewardCoinGroup;

    public TextMesh CoinAwardText;
    public GameObject CoinMat;
    public GameObject VSObject;
    /// <summary>
    /// The Vector2 YPosVS field is not read by the shown code.
    /// </summary>
    public Vector2 YPosVS;
    #endregion

    [Space(10)]
    public float GRPosX;
    #region MultiPlayerTranslation

    [Space(10)]
    public TextMesh MWon;

    public TextMesh MLost;

    [Space(10)]
    public TextMesh MPPointsCurrent;

    public TextTranslator CurMPPointTopTT;
    public TextTranslator MPGameOverTitleTT;
    public TextTranslator GameResultTT;
    public TextTranslator StatTT;
    public TextTranslator MatchWonTT;
    public TextTranslator MatchLostTT;

    public TextMesh CurMPPointTopTM;
    public TextMesh GameOverTitleTM;
    public TextMesh StatTM;
    public TextMesh MatchWonTM;
    public TextMesh MatchLostTM;

    #endregion MultiPlayerTranslation
    [Space(5)]
    public AudioClip BetCoinAward;

    [Space(20)]
    public List<GameObject> PunchInOutObjects;

    private Color ttFadeTempColor;
    private int coinToAdd;

    [Space(20)]
    public GameObject PPReqRec;

    public TextTranslator PPReqRecTT;
    public GameObject PPReqSent;
    public TextTranslator PPReqSentTT;
    public GameObject PPReqNA;
    public TextTranslator PPReqNATT;
    /// <summary>
    /// True once this side has sent a rematch request, so a second press does not send another.
    /// </summary>
    private bool isRequstor;
    /// <summary>
    /// Set when RematchRequest receives data "1"; it makes the next rematch press accept instead of
    /// ask.
    /// </summary>
    private bool isRequestRecevied;
    /// <summary>
    /// Makes the "not available" panel appear only on the first declined response while the screen
    /// is up.
    /// </summary>
    private bool isDeinedOnce;
    /// <summary>
    /// Records a "no" that arrived before the game-over screen was visible, so ShowGameOver can
    /// replay it once the screen is up.
    /// </summary>
    private bool isNoReplyB4GOS;
    /// <summary>
    /// True between BackToGameOver activating the screen and HideGameOver; it decides how a "no"
    /// rematch reply is handled.
    /// </summary>
    private bool isGameOverOnScreen;
    /// <summary>
    /// Scratch position shared by ShowGameOver (result panel and coin tween targets) and
    /// CheckReward, so both overwrite it.
    /// </summary>
    private Vector3 pos = Vector3.zero;
    /// <summary>
    /// Payload for rematch events; a fresh table is built before each send.
    /// </summary>
    private Hashtable ht = new Hashtable();

    #region Mono

    private void Awake()
    {
        // Registers this component with the notification centre under each name listed. Every name
        // here matches a method of this class, including the private RematchRequest and
        // SendRemetchResoponse.
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "HideGameOver");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "BackToGameOver");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ShowGameOver");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ReplyGame");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CheckFBPage");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ShareScoreButton");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "GoToHome");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "GoToHomeMP");

        // Cached so Update and the award sounds use the same AudioSource on this GameObject.
        audio = GetComponent<AudioSource>();
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "SendRemetchResoponse");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "AskForRematch");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "RematchRequest");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "GetRemetchResponse");
    }

    private void Start()
    {
        // Refreshes the coin display immediately and then every 0.25 s for the life of the
        // component.
        InvokeRepeating("UpdateCoins", 0, 0.25f);
        // Starts the punch objects collapsed so the first BackToGameOver can punch them in from
        // zero.
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(PunchInOutObjects);
    }

    private void Update()
    {
        // This is to mute SFX after coming back from FB using only HOME button
        audio.mute = Singleton<GUtility>.Me.PProgress.IsMute;
        // Pause only happens here; nothing in this method resumes the source when IsSFXPaused
        // turns false.
        if (GameEngine.IsSFXPaused) audio.Pause();
    }

    #endregion Mono

    #region GENERIC

    /// <summary>
    /// Runs on the repeating timer from Start, so any other text written to Coins is replaced
    /// within 0.25 s with this green "+" rich-text prefix and the current total.
    /// </summary>
    private void UpdateCoins()
    {
        Coins.text = "<color=#23B72D>+</color>" + Singleton<GUtility>.Me.PProgress.Coins;
    }

    public void ShareScoreButton(ButtonEventArgs args)
    {
        // Without a connection nothing is shared and the click is not logged.
        if (!Singleton<GUtility>.Me.ShowInternetConnection()) return;
        // Multiplayer shares this match's score truncated to int; single player shares the stored
        // best score for the mode, not the last score.
        if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
            ShareManager.Instance.Share((int)Singleton<BoardBehaviour>.Me.MyScore);
        else
            ShareManager.Instance.Share(Singleton<GUtility>.Me.CurPMode.BestScore);

        PluginManager.LogEvent("click_share_button");
    }

    /// <summary>
    /// Both home handlers only restore the icons; any scene change happens elsewhere.
    /// </summary>
    public void GoToHome(ButtonEventArgs args)
    {
        UnregisterIcons();
    }

    public void GoToHomeMP(ButtonEventArgs args)
    {
        UnregisterIcons();
    }

    /// <summary>
    /// Tears the screen down. It sets the input layer to "Wait", clears the score and coin texts
    /// and marks the screen as off, so later rematch "no" replies are deferred. It then punches out
    /// and collapses the panels and deactivates the parent. The final rescale leaves the punch
    /// objects at zero for the next BackToGameOver.
    /// </summary>
    public void HideGameOver()
    {
        GameEngine.CurrentLayer = "Wait";
        Score.text = string.Empty;
        EarnedCoinTM.text = string.Empty;

        Coins.text = string.Empty;
        isGameOverOnScreen = false;
        UnregisterIcons();
        StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(PunchInOutObjects, 0f, 0.1f, 0f));
        iTween.ScaleTo(SPEarnCoinGroup, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f,
                       "isLocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBack));

        GameOverParentObj.SetActive(false);
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(PunchInOutObjects);
    }

    #endregion GENERIC

    #region GameOverMenu

    /// <summary>
    /// Shows the game-over panels. isSecond is false when ShowGameOver starts this coroutine; in
    /// that case the result panel stays collapsed because ShowGameOver tweens it itself. When
    /// isSecond is true, the result panel is tweened in here and the input layer is set at the end.
    /// </summary>
    public IEnumerator BackToGameOver(bool isSecond = false)
    {
        PluginManager.SetGameState(PMGameState.gameplay);
        Singleton<GUtility>.Me.FadeInFakeTint(0.05f);
        yield return StartCoroutine(IxlaVel.Gaming.Engine.GameEngine.Wait(0.09f));
        Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(PunchInOutObjects);
        SPEarnCoinGroup.transform.localScale = new Vector3(0, 0, 1);
        GameOverParentObj.SetActive(true);
        // From here a "no" rematch reply is handled on screen instead of being deferred.
        isGameOverOnScreen = true;
      
        if (Singleton<GUtility>.Me.IsAidemMoreGameAvail())
            MoreGames.SetActive(true);
        else MoreGames.SetActive(false);

        if (!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
        {
            // Shows the current score as the high score only when it is positive and beats the
            // stored best. For example, score 120 with best 100 shows "120", while score 80 with
            // best 100 shows "100".
            HighscoreTT.textToInsert[0] = ((Singleton<GUtility>.Me.Score > Singleton<GUtility>.Me.CurPMode.BestScore) && (Singleton<GUtility>.Me.Score > 0) ? Singleton<GUtility>.Me.Score : Singleton<GUtility>.Me.CurPMode.BestScore).ToString();

            EarnedCoinTM.text = Singleton<GUtility>.Me.CoinEarned.ToString();
            Score.text = Singleton<GUtility>.Me.Score.ToString();
            Coins.text = Singleton<GUtility>.Me.PProgress.Coins.ToString();

            MyDebug.Log("Game Over: " + Singleton<GUtility>.Me.Score + " >= " + Singleton<GUtility>.Me.CurPMode.BestScore);

            // Uses the same test as above to pick the title key and colour: "new highscore" in
            // orange, otherwise "Score" in grey-blue.
            if (Singleton<GUtility>.Me.Score > Singleton<GUtility>.Me.CurPMode.BestScore && Singleton<GUtility>.Me.Score > 0)
            {
                SPGameOverTitleTT.key = "new highscore";
                SPGameOverTitleTT.GetComponent<TextMesh>().color = new Color(226 / 256f, 100 / 256f, 12 / 256f);
            }
            else
            {
                SPGameOverTitleTT.GetComponent<TextMesh>().color
                                        = new Color(69 / 256f, 88 / 256f, 102 / 256f);
                SPGameOverTitleTT.key = "Score";
            }
        }
        else
        {
            MeImage.SetBorder(Singleton<GUtility>.Me.PlayerState);
            StartCoroutine(MeImage.DownloadPlayerImage(true));
            // The opponent's border uses whichever room slot this player does not hold.
            OpImage.SetBorder(Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs1st ? PlayerStates.InRoomAs2nd : PlayerStates.InRoomAs1st);
            StartCoroutine(OpImage.DownloadPlayerImage(false));

            // The restart button is disabled when the player cannot afford the bet for another
            // match.
            if (Singleton<GUtility>.Me.PProgress.Coins < Singleton<PhotonClient>.Me.MPBetAmount) RestartButton.SetDisable(true);
        }

        SPGameOverTitleTT.Refresh();
        HighscoreTT.Refresh();
        EarnedCoinTT.Refresh();
        SPTitleTT.Refresh();
        ShareScoreTT.Refresh();
        SwitchToTT.Refresh();
        ModeTT.Refresh();
        MultiPlayerTT.Refresh();
        GetTT.Refresh();
        FreeTT.Refresh();
        MoreGamesTT.Refresh();
        CurMPPointTopTT.Refresh();
        MPGameOverTitleTT.Refresh();
        GameResultTT.Refresh();
        StatTT.Refresh();
        MatchWonTT.Refresh();
        MatchLostTT.Refresh();

        // Each rematch panel text receives the opponent's displayed name in both insert slots. In
        // single player this is whatever OpName last held.
        PPReqRecTT.textToInsert = new string[2] { OpName.text, OpName.text };
        PPReqRecTT.Refresh();
        PPReqNATT.textToInsert = new string[2] { OpName.text, OpName.text };
        PPReqNATT.Refresh();
        PPReqSentTT.textToInsert = new string[2] { OpName.text, OpName.text };
        PPReqSentTT.Refresh();

        // The texts below are read one frame plus 0.1 s after the Refresh calls above.
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(GameEngine.Wait(0.1f));

        // "-1" in the translated text acts as a placeholder for the win count and is replaced. If
        // the text has no placeholder, the count is appended after a space.
        if (MWon.text.Contains("-1"))
        {
            MWon.text = MWon.text.Replace("-1", Singleton<GUtility>.Me.CurPMode.MatchWon.ToString());
        }
        else
        {
        	MWon.text += " " + Singleton<GUtility>.Me.CurPMode.MatchWon;
        }

        if (MLost.text.Contains("-1"))
        {
            MLost.text = MLost.text.Replace("-1", Singleton<GUtility>.Me.CurPMode.MatchLost.ToString());
        }
        else
        {
            MLost.text += " " + Singleton<GUtility>.Me.CurPMode.MatchLost;
        }

        // The current-score label is only filled when its text contains the "-1" placeholder;
        // nothing is appended otherwise.
        if (CurscoreTM.text.Contains("-1"))
        {
            CurscoreTM.text = CurscoreTM.text.Replace("-1", Singleton<GUtility>.Me.Score.ToString());
        }


        // Every animated group is collapsed first so the tweens below always start from zero
        // scale.
        GameResult.transform.localScale = new Vector3(0, 0, 1);
        RewardCoinGroup.transform.localScale = new Vector3(0, 0, 1);
        SPEarnCoinGroup.transform.localScale = new Vector3(0, 0, 1);
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(PunchInOutObjects);
        yield return StartCoroutine(GameEngine.Wait(0.09f));

        StartCoroutine(Singleton<GUtility>.Me.PunchInObjects(PunchInOutObjects, 1f, 0.2f, 0f));
        Singleton<GUtility>.Me.FadeOutFakeTint(0.05f);

        if (isSecond)
        {
            iTween.ScaleTo(GameResult, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f,
                          "isLocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBack));
            RewardCoinGroup.transform.localScale = new Vector3(0, 0, 1);
        }
        else
        {
            // On the first show, the bet-coin group only appears when a bet was placed; with a
            // zero bet it stays collapsed.
            if (Singleton<PhotonClient>.Me.MPBetAmount > 0)
            {
                iTween.ScaleTo(RewardCoinGroup, iTween.Hash("x", 1f, "y", 1f, "time", 1f,
                                                            "isLocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBack));
            }
            else
            {
                RewardCoinGroup.transform.localScale = new Vector3(0, 0, 1);
            }

            GameResult.transform.localScale = new Vector3(0, 0, 1);
        }

        // The earned-coin group is shown only when coins were earned this game.
        if (Singleton<GUtility>.Me.CoinEarned > 0)
        {
            iTween.ScaleTo(SPEarnCoinGroup, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f,
                           "isLocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBack));
        }
        else
        {
            SPEarnCoinGroup.transform.localScale = new Vector3(0, 0, 1);
        }

        // Waits 0.54 s so the 0.5 s tweens above finish before the icons register.
        yield return StartCoroutine(GameEngine.Wait(0.54f));
        RegisterIcons();
        if (isSecond)
        {
            // When a custom popup is open, the popup takes the input layer and "Game Over" is
            // stored to return to afterwards.
            if (Singleton<GUtility>.Me.IsCustPopupOn)
            {
                Singleton<GUtility>.Me.ShowMsgLastLayer = "Game Over";
                GameEngine.CurrentLayer = "Custom Popup";
            }
            else
            {
                GameEngine.CurrentLayer = "Game Over";
            }
            MyDebug.Log("Current Layer: " + GameEngine.CurrentLayer);
        }
        Singleton<GUtility>.Me.CurMenu = Menus.GameOver;
    }

    /// <summary>
    /// Reactivates every non-null icon in PMIntraIcon; despite the name it only calls
    /// SetActive(true).
    /// </summary>
    public void UnregisterIcons()
    {
        foreach (GameObject go in PMIntraIcon)
        {
            if (go != null)
                go.SetActive(true);
        }
    }

    /// <summary>
    /// Entry point when a match ends; godata supplies Reason and Status. Status is matched
    /// case-insensitively on "win" and "lose", and anything else counts as a draw. The routine sets
    /// up the multiplayer layout, waits 0.2 s, starts BackToGameOver(false) and then runs the
    /// reward and bet animations. It finishes by saving progress, showing ads and unlocking the
    /// back button.
    /// </summary>
    public IEnumerator ShowGameOver(GameOverData godata)
    {
        MyDebug.Log("Hide Banner");
        // Both the gameplay camera and the background tint take the mode's common menu colour.
        Singleton<BoardBehaviour>.Me.GPCam.backgroundColor = Singleton<GUtility>.Me.CurEMode.CmnMenuBGColor;
        Singleton<BoardBehaviour>.Me.GPBGTint.material.color = Singleton<GUtility>.Me.CurEMode.CmnMenuBGColor;
            
        SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "OutAllGPMenu"));

        Singleton<GUtility>.Me.StopReplyKitRecording();
        Singleton<GUtility>.Me.UpdateReplyKitIndicator();

        // Restart is re-enabled for every new result; the reason switch below and the coin check
        // in BackToGameOver may disable it again.
        RestartButton.SetDisable(false);

        Singleton<BoardBehaviour>.Me.HideOtherMessages();

        if (GameEngine.IsInternetConnection())
            MPButton.SetActive(true);
        else MPButton.SetActive(false);

        Singleton<BoardBehaviour>.Me.HideFirstMessage();
        StartCoroutine(Singleton<BoardBehaviour>.Me.HideTempMsg());

        if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
        {
            MyDebug.Log("Reason: " + godata.Reason + ", status: " + godata.Status);

            RewardCoinGroup.transform.localScale = new Vector3(0, 0, 1);

            // The pot shown is twice the bet; for example, a bet of 50 shows 100.
            CoinAwardText.text = (Singleton<PhotonClient>.Me.MPBetAmount * 2).ToString();

            // All five listed reasons disable restart. Any other reason leaves it enabled.
            switch (godata.Reason)
            {
                case GameOverReason.UserLeave:
                    RestartButton.SetDisable(true);
                    break;

                case GameOverReason.ConnectionTimeout:
                    RestartButton.SetDisable(true);
                    break;

                case GameOverReason.ServerTimeout:
                    RestartButton.SetDisable(true);
                    break;

                case GameOverReason.ConnectionError:
                    RestartButton.SetDisable(true);
                    break;

                case GameOverReason.YouLeave:
                    RestartButton.SetDisable(true);
                    break;
            }
            // Margin in whole points, clamped at 0. For example, 42 against 30 gives 12, while 30
            // against 42 gives 0.
            pointDif = (int)Singleton<BoardBehaviour>.Me.MyScore - (int)Singleton<BoardBehaviour>.Me.OpScore;
            if (pointDif <= 0) pointDif = 0;

            pos = GameResult.transform.localPosition;

            // Defaults to the "winner" key; the draw branch replaces it with "Draw".
            GameResultTT.key = "winner";
            GameResultTT.IsRefreshForEnglish = true;
            GameResult.SetActive(true);
            if (godata.Status.ToLower().Contains("win"))
            {
                pos.x = -GRPosX;
                // MPWins is incremented before the threshold checks. The achievements for 1, 10
                // and 50 wins are reported again on every win that meets them, not just when a
                // threshold is first reached.
                Singleton<GUtility>.Me.PProgress.MPWins++;
                if (Singleton<GUtility>.Me.PProgress.MPWins >= 50)
                    Singleton<AchievementManager>.Me.FindReportAchievement("CellTrap_Achievement_Hexaminator");

                if (Singleton<GUtility>.Me.PProgress.MPWins >= 10)
                    Singleton<AchievementManager>.Me.FindReportAchievement("CellTrap_Achievement_Sweet");

                if (Singleton<GUtility>.Me.PProgress.MPWins >= 1)
                    Singleton<AchievementManager>.Me.FindReportAchievement("CellTrap_Achievement_MultiHexWin");
                
                MeScore.color = WinColor;
                OpScore.color = LooseColor;
            }
            else if (godata.Status.ToLower().Contains("lose"))
            {
                pos.x = GRPosX;
                MeScore.color = LooseColor;
                OpScore.color = WinColor;
                pointDif = 0;
            }
            else
            {
                pos.x = 0;
                GameResultTT.key = "Draw";
                GameResultTT.IsRefreshForEnglish = false;
                MeScore.color = LooseColor;
                OpScore.color = LooseColor;
                pointDif = 0;
            }

            // Statistics and the wins counter are saved before the names and scores below are
            // filled.
            Singleton<GUtility>.Me.SetGameStatstict(godata.Status.ToLower());
            Singleton<GUtility>.Me.SavePProgres();

            GameResult.transform.localPosition = pos;

            #region MPNameScore

            // Two-word names are reduced to the first word, a space, the result of Left on the
            // second word with length 1, and a period. The result is then cut with Left to 8 and
            // trimmed whenever it is longer than 8 characters.
            string nametoShow = Singleton<GUtility>.Me.PProgress.MyFBInfo.Name;
            if (nametoShow.Contains(" "))
            {
                string[] s = nametoShow.Split(' ');
                nametoShow = s[0];
                if (s.Length > 0)
                    nametoShow += " " + GameEngine.Left(s[1], 1) + ".";
            }

            nametoShow = nametoShow.Length > 8 ? GameEngine.Left(nametoShow, 8).Trim() : nametoShow;

            MeName.text = nametoShow;
            MeScore.text = Singleton<BoardBehaviour>.Me.MyScore.ToString();

            // The opponent's name goes through the same shortening as the player's own name.
            nametoShow = Singleton<PhotonClient>.Me.APlayerName;
            if (nametoShow.Contains(" "))
            {
                string[] s = nametoShow.Split(' ');
                nametoShow = s[0];
                if (s.Length > 0)
                    nametoShow += " " + GameEngine.Left(s[1], 1) + ".";
            }

            nametoShow = nametoShow.Length > 8 ? GameEngine.Left(nametoShow, 8).Trim() : nametoShow;

            OpName.text = nametoShow;
            OpScore.text = Singleton<BoardBehaviour>.Me.OpScore.ToString();

            // Score is set to the stored multiplayer points plus this match's margin; the label
            // below still shows the stored value until GiveMPPoints updates it.
            Singleton<GUtility>.Me.Score = Singleton<GUtility>.Me.PProgress.MultiplayerPoints + pointDif;
            MPPointsCurrent.text = string.Format("{0}", Singleton<GUtility>.Me.PProgress.MultiplayerPoints);

            #endregion MPNameScore
        }

        Singleton<BoardBehaviour>.Me.HideOtherMessages();
        Singleton<BoardBehaviour>.Me.HideFirstMessage();
        Singleton<GUtility>.Me.FadeInFakeTint(0.05f);
        yield return new WaitForSeconds(0.2f);
        // BackToGameOver is started without waiting for it, so this routine's animations run
        // alongside its panel tweens.
        StartCoroutine(BackToGameOver(false));

        Singleton<BoardBehaviour>.Me.HideOtherMessages();
        Singleton<BoardBehaviour>.Me.HideFirstMessage();
        StartCoroutine(Singleton<BoardBehaviour>.Me.HideTempMsg());

        if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
        {
            switch (godata.Reason)
            {
                case GameOverReason.UserLeave:
                    break;

                case GameOverReason.ConnectionTimeout:
                    break;

                case GameOverReason.ServerTimeout:
                    break;

                case GameOverReason.ConnectionError:
                    break;

                case GameOverReason.YouLeave:
                    break;
            }

            // On the first show, the result panel tween happens here rather than in
            // BackToGameOver.
            iTween.ScaleTo(GameResult, iTween.Hash("x", 1f, "y", 1f, "time", 1f,
                           "isLocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBack));

            if (Singleton<PhotonClient>.Me.MPBetAmount > 0)
            {
                // Waits 1 s, then snaps the coin group to full size before flying it to the
                // winner.
                yield return StartCoroutine(GameEngine.Wait(1f));

                RewardCoinGroup.transform.localScale = new Vector3(1f, 1f, 1f);

                if (godata.Status.ToLower().Contains("win"))
                {
                    // The coins fly to the player's own image, 0.5 closer on z. After 0.8 s they
                    // shrink while the player's win group grows showing twice the bet.
                    pos = MeImage.transform.position;
                    pos.z += -0.5f;
                    audio.clip = BetCoinAward;
                    audio.loop = false;
                    audio.Play();
                    iTween.MoveTo(RewardCoinGroup, iTween.Hash("x", pos.x, "y", pos.y, "z", pos.z, "time", 1f, "isLocal", true, "ignoretimescale", true));
                    yield return StartCoroutine(GameEngine.Wait(0.8f));
                    MeWinValue.text = (Singleton<PhotonClient>.Me.MPBetAmount * 2).ToString();
                    iTween.ScaleTo(RewardCoinGroup, iTween.Hash("x", 0, "y", 0, "time", 1f,
                                              "isLocal", true, "ignoretimescale", true));
                    iTween.ScaleTo(MeWinValueGrp, iTween.Hash("x", 1, "y", 1, "time", 1f,
                                               "isLocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBack));

                    Singleton<SFX>.Me.AudioPlaySFX(7);
                }
                else if (godata.Status.ToLower().Contains("lose"))
                {
                    // On a loss the same sequence targets the opponent's image and win group; no
                    // award clip is played on this side.
                    pos = OpImage.transform.position;
                    pos.z += -0.5f;
                    iTween.MoveTo(RewardCoinGroup, iTween.Hash("x", pos.x, "y", pos.y, "z", pos.z, "time", 1f, "isLocal", true, "ignoretimescale", true));
                    yield return StartCoroutine(GameEngine.Wait(0.8f));
                    OpWinValue.text = (Singleton<PhotonClient>.Me.MPBetAmount * 2).ToString();
                    iTween.ScaleTo(RewardCoinGroup, iTween.Hash("x", 0, "y", 0, "time", 1f,
                                              "isLocal", true, "ignoretimescale", true));
                    iTween.ScaleTo(OpWinValueGrp, iTween.Hash("x", 1, "y", 1, "time", 1f,
                                               "isLocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBack));
                    Singleton<SFX>.Me.AudioPlaySFX(7);
                }
                else
                {
                    // On a draw the pot simply shrinks away.
                    iTween.ScaleTo(RewardCoinGroup, iTween.Hash("x", 0, "y", 0, "time", 0.5f,
                                              "isLocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.easeInBack));
                }
            }
        }

        // Called with isHardReset false, so a new single-player best also spawns the best-score
        // particle.
        SetBestScore(false);

        // A player who cannot afford the bet automatically sends a "no" rematch reply.
        if (Singleton<GUtility>.Me.PProgress.Coins < Singleton<PhotonClient>.Me.MPBetAmount)
            SendRemetchResoponse(new ButtonEventArgs(this, "no", gameObject));

        // Against a bot, or when a "no" arrived before the screen was up, the decline is applied
        // now that isGameOverOnScreen can be true.
        if (Singleton<GUtility>.Me.IsBotPlay || isNoReplyB4GOS) GetRemetchResponse("no");
        // Coin payout runs in its own coroutine after a 1 s delay, and multiplayer points are
        // granted only on a win.
        StartCoroutine(CheckReward(godata.Status));
        if (godata.Status.ToLower().Contains("win"))
            StartCoroutine(GiveMPPoints());
        Singleton<GUtility>.Me.ShowBannerMenu();
        Singleton<GUtility>.Me.AskForReview(new ButtonEventArgs());
        
        if (Singleton<GUtility>.Me.IsCustPopupOn)
        {
            Singleton<GUtility>.Me.ShowMsgLastLayer = "Game Over";
            GameEngine.CurrentLayer = "Custom Popup";
        }
        else
        {
            GameEngine.CurrentLayer = "Game Over";
        }
        MyDebug.Log("Current Layer: " + GameEngine.CurrentLayer);

        // Coins and progress are persisted before the interstitial is shown 0.5 s later. The
        // banner is re-shown 0.1 s after that, and the back button is unlocked last.
        Singleton<GUtility>.Me.saveCoinTOPPref();
        Singleton<GUtility>.Me.SetDataToiCould();
        Singleton<GUtility>.Me.CacheAdVariants();
        yield return new WaitForSeconds(0.5f);
        Singleton<GUtility>.Me.ShowInterstitial();
        yield return new WaitForSeconds(0.1f);
        Singleton<GUtility>.Me.ShowBannerMenu();
        BackButtonManager.Instance.LockFree();
    }

    public void CoinRewardUpdate(float coins)
    {
        // Casts to int, so the fraction is dropped; for example, 12.7 shows "12".
        CoinAwardText.text = ((int)coins).ToString();
    }

    public void CoinRewardComplete()
    {
        CoinAwardText.text = string.Empty;
    }

    /// <summary>
    /// Pays coins after a 1 s wait. Single player pays CoinEarned when it is positive, and
    /// multiplayer pays twice the bet only when status contains "win". Losses, draws and zero
    /// earnings pay nothing.
    /// </summary>
    public IEnumerator CheckReward(string status)
    {
        yield return StartCoroutine(GameEngine.Wait(1f));
        coinToAdd = 0;
        Color coinColor = Color.white;
        if (!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
        {
            if (Singleton<GUtility>.Me.CoinEarned > 0)
            {
                pos = EarnedCoinTM.transform.position - new Vector3(0, 0, -0.25f);

                coinToAdd = Singleton<GUtility>.Me.CoinEarned;
                coinColor = BestScore.color;
            }
        }
        else if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer && status.ToLower().Contains("win"))
        {
            pos = MeWinValue.transform.position - new Vector3(0, 0, -0.25f);
            MyDebug.Log("Mupltiplayer Win: " + pos);
            coinToAdd = Singleton<PhotonClient>.Me.MPBetAmount * 2;
            // Colour index 1 is used for the first room slot and index 2 otherwise.
            coinColor = Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs1st ? Singleton<GUtility>.Me.PColors[1] : Singleton<GUtility>.Me.PColors[2];
            // Only the MPACAMTT mode reports the won pot as a high score, and only when the pot is
            // positive.
            if (Singleton<GUtility>.Me.CurEMode.ModeName.Equals(GameModes.MPACAMTT) && coinToAdd > 0) Singleton<GUtility>.Me.ReportMPAMPWFHighScore(coinToAdd);
        }

        MyDebug.LogWarning("Coin to Add: " + coinToAdd);

        // Coins are added once here; the repeating UpdateCoins later restyles the display text.
        if (coinToAdd > 0)
        {
            Singleton<SFX>.Me.AudioPlaySFX(5);
            Singleton<GUtility>.Me.AddInCoin(coinToAdd);
            Coins.text = Singleton<GUtility>.Me.PProgress.Coins.ToString();
        }
    }

    #endregion GameOverMenu

    #region MPMenu

    /// <summary>
    /// Adds the stored margin to MultiplayerPoints, saves it and pushes it to the web service. It
    /// does nothing when not in multiplayer or when the margin is 0.
    /// </summary>
    private IEnumerator GiveMPPoints()
    {
        if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer && pointDif > 0)
        {
            Singleton<GUtility>.Me.PProgress.MultiplayerPoints += pointDif;
            MPPointsCurrent.text = string.Format("{0}", Singleton<GUtility>.Me.PProgress.MultiplayerPoints);
            Singleton<GUtility>.Me.SavePProgres();
            Singleton<WebService>.Me.WBSetMPParamsThread();
        }
        yield return StartCoroutine(GameEngine.Wait(0));
    }

    #endregion MPMenu

    //==================BESTSCORE===============

    public void SetBestScore(bool isHardReset = false)
    {
        // Non-positive scores are neither saved nor reported.
        if (Singleton<GUtility>.Me.Score <= 0) return;
        // The best score is only replaced in single player. isHardReset suppresses the particle
        // when ReplyGame saves a score the screen never showed.
        if (Singleton<GUtility>.Me.Score > Singleton<GUtility>.Me.CurPMode.BestScore && (Singleton<GUtility>.Me.Score > 0) && !Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
        {
            Singleton<GUtility>.Me.CurPMode.BestScore = Singleton<GUtility>.Me.Score;
            MyDebug.LogWarning("Best Score Beat");
            audio.clip = HighscoreBeat;
            audio.Play();
            if(!isHardReset) Singleton<GUtility>.Me.CreateBestScoreParticle();
            Singleton<GUtility>.Me.SetDataToiCould();
        }
        Singleton<GUtility>.Me.SavePProgres();
        // Only Classic (type 1) and Challenge (type 2) report scores; any other mode just saves.
        // Challenge also passes the "extreme" label to the second report.
        int type = 1;
        if (Singleton<GUtility>.Me.CurEMode.ModeName.Equals(GameModes.Classic))
        {
            type = 1;
            Singleton<GUtility>.Me.ReportHighScore(Singleton<GUtility>.Me.Score, type);
            Singleton<GUtility>.Me.ReportZENVINIAHighScore(Singleton<GUtility>.Me.CurPMode.BestScore);
        }
        else if (Singleton<GUtility>.Me.CurEMode.ModeName.Equals(GameModes.Challenge))
        {
            type = 2;
            Singleton<GUtility>.Me.ReportHighScore(Singleton<GUtility>.Me.Score, type);
            Singleton<GUtility>.Me.ReportZENVINIAHighScore(Singleton<GUtility>.Me.CurPMode.BestScore, "extreme");
        }
    }

    //==================REPLY===============

    public IEnumerator ReplyGame(ButtonEventArgs args)
    {
        if (Singleton<BoardBehaviour>.Me.IsMoving)
        {
            Singleton<GUtility>.Me.Alert = AlertType.BoardUpdate;
            Singleton<GUtility>.Me.ShowCustMessage("wait", "boardUpdate");
            yield break;
        }
        Singleton<BoardBehaviour>.Me.IsMoving = true;
        if (!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
        {
            // From the game-over screen the panels are hidden and the routine waits 1 s; from
            // anywhere else the current score is saved first as a hard reset.
            if (GameEngine.CurrentLayer.Equals("Game Over"))
            {
                HideGameOver();
                yield return StartCoroutine(GameEngine.Wait(1f));
            }
            else
            {
                SetBestScore(true);
            }
        }

        // Resets the per-game power and undo costs to half of the mode's base values, and zeroes
        // the awarded coins and score.
        Singleton<GUtility>.Me.CurPMode.LastPowerCost = Singleton<GUtility>.Me.CurEMode.PowerCost / 2;
        Singleton<GUtility>.Me.CurPMode.LastUndoCost = Singleton<GUtility>.Me.CurEMode.UndoCost / 2;
        Singleton<GUtility>.Me.CurPMode.CoinAwarded = 0;
        Singleton<GUtility>.Me.CurPMode.Score = 0;

        UnregisterIcons();
        StartCoroutine(Singleton<BoardBehaviour>.Me.ReStartGame(true));
    }

    /// <summary>
    /// Rematch button handler. If no request exists in either direction and the opponent is not a
    /// bot, it sends an "ask" event and shows the "sent" panel. If the opponent already asked, it
    /// answers "Yes" when the player can cover the bet and shows a not-enough-coins message
    /// otherwise. Any other state shows the "not available" panel. Restart stays disabled in every
    /// branch.
    /// </summary>
    public void AskForRematch(ButtonEventArgs args)
    {
        HideAllReq();

        RestartButton.SetDisable(true);
        if (!isRequestRecevied && !isRequstor && !Singleton<GUtility>.Me.IsBotPlay)
        {
            ht = new Hashtable();
            ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
            ht.Add("ask", string.Empty);
            Singleton<PhotonClient>.Me.SendData(GameEvents.ReMatch, ht);
            isRequstor = true;
            // Passing an empty string routes RematchRequest to the "sent" panel.
            RematchRequest(string.Empty);
        }
        else if (isRequestRecevied)
        {
            if (Singleton<GUtility>.Me.PProgress.Coins < Singleton<PhotonClient>.Me.MPBetAmount)
            {
                Singleton<GUtility>.Me.ShowCustMessage("oops", "notEnoughCoins");
                HideAllReq();
            }
            else
            {
                args.Data = "Yes";
                SendRemetchResoponse(args);
            }
        }
        else
        {
            ShowReqNA();
        }
    }

    /// <summary>
    /// Data "1" marks an incoming request and shows the received panel; any other value clears that
    /// flag and shows the sent panel.
    /// </summary>
    private void RematchRequest(string data = "")
    {
        MyDebug.Log("RematchRequest " + data);
        if (data.Equals("1"))
        {
            isRequestRecevied = true;
            ShowReqRece();
        }
        else
        {
            isRequestRecevied = false;
            ShowReqSent();
        }
    }

    /// <summary>
    /// Handles a rematch reply from either side. "yes" in any letter case deducts the bet, syncs
    /// coins when IsValidFB holds, hides the screen and reloads the current level. A "no" while the
    /// screen is visible disables restart, shows "not available" only once and only if this side
    /// was not the one asked. A "no" before the screen is up is stored for ShowGameOver to replay.
    /// </summary>
    public void GetRemetchResponse(string respose)
    {
        // Cleared first so a stored early "no" is only acted on once.
        isNoReplyB4GOS = false;
        MyDebug.Log("Response is: " + respose + " isGameOver Screen On: " + isGameOverOnScreen);

        HideAllReq();

        if (respose.ToLower().Equals("yes"))
        {
            Singleton<GUtility>.Me.PProgress.Coins -= Singleton<PhotonClient>.Me.MPBetAmount;
            if (Singleton<FBService>.Me.IsValidFB()) Singleton<WebService>.Me.WBSetCoinThread();
            HideGameOver();
            Application.LoadLevel(Application.loadedLevelName);
        }
        else if (isGameOverOnScreen)
        {
            RestartButton.SetDisable(true);
            if (!isRequestRecevied && !isDeinedOnce)
            {
                ShowReqNA();
            }
            isDeinedOnce = true;
            isRequestRecevied = false;
        }
        else
        {
            isNoReplyB4GOS = true;
        }
    }

    /// <summary>
    /// Null or empty data counts as "no". Against a bot nothing is sent and nothing is handled
    /// locally. Otherwise the reply is sent to the opponent and then applied on this side through
    /// GetRemetchResponse, so a "yes" reloads both ends.
    /// </summary>
    private void SendRemetchResoponse(ButtonEventArgs args)
    {
        string response = string.IsNullOrEmpty(args.Data) ? "no" : args.Data.ToLower();
        if (!Singleton<GUtility>.Me.IsBotPlay)
        {
            ht = new Hashtable();
            ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
            ht.Add("response", response.ToLower());
            Singleton<PhotonClient>.Me.SendData(GameEvents.ReMatch, ht);
            GetRemetchResponse(response);
        }
    }

    public void ShowReqSent()
    {
        // Stopping the running tween first lets the panel slide back to x 0 even mid-hide.
        iTween.Stop(PPReqSent);
        iTween.MoveTo(PPReqSent, iTween.Hash("x", 0f, "time", 0.5f, "isLocal", true));
    }

    public void ShowReqRece()
    {
        iTween.Stop(PPReqRec);
        iTween.MoveTo(PPReqRec, iTween.Hash("x", 0f, "time", 0.5f, "isLocal", true));
        // The received panel takes the input layer; HideAllReq returns it to "Game Over".
        GameEngine.CurrentLayer = "MPReplayRequest";
    }

    public void ShowReqNA()
    {
        iTween.Stop(PPReqNA);
        iTween.MoveTo(PPReqNA, iTween.Hash("x", 0f, "time", 0.5f, "isLocal", true));
        // The "not available" panel hides itself after 4 s unless HideAllReq runs first and
        // cancels that timer.
        Invoke("HideAllReq", 4);
    }

    /// <summary>
    /// Cancels the pending auto-hide and slides all three rematch panels to local x 20 over 0.1 s.
    /// It always resets the input layer to "Game Over", even when it is called while a popup holds
    /// the input layer.
    /// </summary>
    public void HideAllReq()
    {
        CancelInvoke("HideAllReq");
        iTween.Stop(PPReqRec);
        iTween.MoveTo(PPReqRec, iTween.Hash("x", 20f, "time", 0.1f, "isLocal", true));
        iTween.Stop(PPReqSent);
        iTween.MoveTo(PPReqSent, iTween.Hash("x", 20f, "time", 0.1f, "isLocal", true));
        iTween.Stop(PPReqNA);
        iTween.MoveTo(PPReqNA, iTween.Hash("x", 20f, "time", 0.1f, "isLocal", true));
        GameEngine.CurrentLayer = "Game Over";
    }
}
