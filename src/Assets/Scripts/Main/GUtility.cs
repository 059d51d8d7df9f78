using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

using GarviZoTranslator;
using IxlaVel.Gaming.Engine;

// The game's shared state and services, kept across scenes: the player's progress and the chosen mode,
// the custom popup, the friend-challenge messages, the loading spinner, menu animations, particles,
// coins, score reports and the plugin helpers.
public class GUtility : Singleton<GUtility>
{
	private const string PROGRESS_FILE = "PlayerProgress.json";
	private const string COINS_PREF = "Coins";
	private const string CUST_POPUP_LAYER = "Custom Popup";
	private const string MMES_LAYER = "MMes";

	#region Progress and mode

	[NonSerialized] public PlayerProgress PProgress;
	[NonSerialized] public ModeSetting CurEMode;
	[NonSerialized] public ModeProgress CurPMode;
	[NonSerialized] public List<BotType> BotTypes;

	private List<ModeSetting> modeSettings;
	private string progressPath;
	private readonly object saveLock = new object();

	#endregion

	#region State

	[NonSerialized] public AlertType Alert = AlertType.None;
	[NonSerialized] public StoreOrigan StoreVia = StoreOrigan.None;
	[NonSerialized] public Menus CurMenu = Menus.MainMenu;
	[NonSerialized] public GamePlayState GameStatus = GamePlayState.MainMenu;
	[NonSerialized] public PlayerStates PlayerState = PlayerStates.Disconnected;
	[NonSerialized] public MPJoinType JoinType = MPJoinType.None;

	// menu to open when the main menu scene starts: "Multiplayer", "FBMatch-Join", "FBMatch-Create"
	[NonSerialized] public string GoToMenu = string.Empty;
	[NonSerialized] public string LastLayer = string.Empty;
	[NonSerialized] public string LastMenu = string.Empty;
	// layer to return to when the custom popup closes
	[NonSerialized] public string ShowMsgLastLayer = string.Empty;
	// layer to return to when the friend-challenge message closes
	[NonSerialized] public string MMLastLayer = string.Empty;

	// Facebook friend challenge: the room this player creates, and the room a friend invited it to
	[NonSerialized] public string ChFBOpID = string.Empty;
	[NonSerialized] public string ChFBRoomID = string.Empty;
	[NonSerialized] public string ChResFBOpID = string.Empty;
	[NonSerialized] public string ChResFBOpName = string.Empty;
	[NonSerialized] public string ChResFBRoomID = string.Empty;
	[NonSerialized] public int ChResFBBet;

	// result of the last game
	[NonSerialized] public int Score;
	[NonSerialized] public int CoinEarned;

	[NonSerialized] public bool IsCustPopupOn;
	[NonSerialized] public bool IsBotPlay;
	[NonSerialized] public bool IsTutorailFromOption;
	[NonSerialized] public bool IsMyImageFirstTime = true;
	[NonSerialized] public bool IsFriendListFirstTime = true;
	[NonSerialized] public bool isAMWPFMPChallengeScreen;
	// touches are blocked while a plugin screen covers the game
	[NonSerialized] public bool PMDisableTouches;

	// the bot's deliberate blocking move
	[NonSerialized] public int MoveCount4BM;
	[NonSerialized] public bool IsTime4BM;

	#endregion

	#region Scene fields

	[Space(10f)]
	// a multiplayer game ends when a player reaches this score
	public int MPMaxScore = 1000;
	// [0] neutral, [1] first player (red), [2] second player (blue)
	public Color[] PColors = new Color[3];
	public Color[] PShadowColors = new Color[3];
	public Texture2D[] DefaultProPoc = new Texture2D[3];
	// captions shown while an opponent is searched; "{0}" and "{1}" enclose the punch line
	public List<string> FunlinersData = new List<string>();

	[Space(10f)]
	// custom popup: title, message and second line are translation keys
	public GameObject CustPopup;
	public TextTranslator CustTitleTT;
	public TextTranslator CustMessageTT;
	public TextTranslator CustMessage2TT;
	// buttons posting "CustPopupClicked" with Data "OK", "Yes" or "No" on the layer "Custom Popup"
	public Button CustOKButton;
	public Button CustYesButton;
	public Button CustNoButton;

	[Space(10f)]
	// friend-challenge message panel; its close button posts "HideMMes" on the layer "MMes"
	public GameObject MMesPopup;
	public TextTranslator MMesTT;
	public Button MMesCloseButton;

	[Space(10f)]
	public GameObject TopNotification;
	public TextTranslator TopNotificationTT;
	public float TopNotificationTime = 2f;

	[Space(10f)]
	public GameObject LoadingIcon;
	// full-screen tint hiding menu changes
	public GameObject FakeTint;

	[Space(10f)]
	// board helpers: selection frame, blocked-path line and its cross
	public Transform SelectedTile;
	public LineRenderer LineRend;
	public Transform BlockImage;

	[Space(10f)]
	// prefab of a moving number: a child TextMesh and a TrailRenderer
	public GameObject MoveObj;
	public GameObject ScoreParticle;
	public GameObject SmokeParticle;
	public GameObject BestScoreParticle;
	public float ParticleLife = 1.5f;

	#endregion

	#region Events

	public event SingleIDEvent InAppSucessEvent;
	public event SingleIDEvent CustomPoupupClickedEvent;
	public event ScreenChangeEventHandler ScreenChangeEvent;

	#endregion

	private Dictionary<GameObject, Vector3> pumpScales = new Dictionary<GameObject, Vector3>();

	public string Platform
	{
		get
		{
			switch (Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:
					return "iOS";
				case RuntimePlatform.Android:
					return "Android";
				default:
					return Application.platform.ToString();
			}
		}
	}

	public float AppVersion
	{
		get
		{
			float version;
			float.TryParse(Application.version, NumberStyles.Float, CultureInfo.InvariantCulture, out version);
			return version;
		}
	}

	#region Unity

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);

		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "StartGame");
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CustPopupClicked");
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "HideMMes");
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "GoToHome");
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CheckFBPage");
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CheckTwitterPage");

		LoadModeSettings();
		LoadPProgress();
		SetMode(0);
		// set once loaded: the web service's threads read the progress through Me
		Singleton<GUtility>.Me = this;
	}

	private void OnEnable()
	{
		PluginManager.InAppSucessEvent += InAppSucessEListner;
		PluginManager.VideoForCoinEvent += AddInCoin;
		PluginManager.VideoForCoinEvent += AvatarForVideoManager.VideoForAvatarWatched;
		ZENVINIAHandler.DisableTouchesInGame += DisableTouchesEListner;
		ZENVINIAHandler.EnableTouchesInGame += EnableTouchesEListner;
		ZENVINIAHandler.RewardEvent += AddInCoin;
	}

	// ZENVINIA starts with the game: a challenge is a Classic game, its back button returns to the multiplayer screen.
	private void Start()
	{
		ZENVINIAHandler.StartZENVINIAManager((string primaryData, byte[] additionalData) => StartGame(new ButtonEventArgs { Data = "0" }), BackToMultiplayer);
	}

	private void BackToMultiplayer()
	{
		GoToMenu = "Multiplayer";
		Application.LoadLevel("MainMenu");
	}

	private void OnDisable()
	{
		PluginManager.InAppSucessEvent -= InAppSucessEListner;
		PluginManager.VideoForCoinEvent -= AddInCoin;
		PluginManager.VideoForCoinEvent -= AvatarForVideoManager.VideoForAvatarWatched;
		ZENVINIAHandler.DisableTouchesInGame -= DisableTouchesEListner;
		ZENVINIAHandler.EnableTouchesInGame -= EnableTouchesEListner;
		ZENVINIAHandler.RewardEvent -= AddInCoin;
	}

	private void InAppSucessEListner(string inAppID)
	{
		MyDebug.Log("GUtility::InAppSucessEListner => " + inAppID);
		if (InAppSucessEvent != null)
		{
			InAppSucessEvent(inAppID);
		}
	}

	private void DisableTouchesEListner()
	{
		PMDisableTouches = true;
	}

	private void EnableTouchesEListner()
	{
		PMDisableTouches = false;
	}

	#endregion

	#region Progress

	private void LoadModeSettings()
	{
		ModeSettings settings = JsonUtility.FromJson<ModeSettings>(Resources.Load<TextAsset>("ModeSettings").text);
		modeSettings = settings.Modes;
		BotTypes = settings.BotTypes;
	}

	private void LoadPProgress()
	{
		progressPath = System.IO.Path.Combine(Application.persistentDataPath, PROGRESS_FILE);

		if (System.IO.File.Exists(progressPath))
		{
			PProgress = JsonUtility.FromJson<PlayerProgress>(System.IO.File.ReadAllText(progressPath));
		}
		else
		{
			PProgress = new PlayerProgress();
			// the coins outlive a lost progress file
			if (PlayerPrefs.HasKey(COINS_PREF))
			{
				PProgress.Coins = PlayerPrefs.GetInt(COINS_PREF);
			}
		}

		// one progress per mode
		for (int i = PProgress.Modes.Count; i < modeSettings.Count; i++)
		{
			ModeProgress mp = new ModeProgress();
			mp.ModeName = modeSettings[i].ModeName;
			mp.LastPowerCost = modeSettings[i].PowerCost / 2;
			mp.LastUndoCost = modeSettings[i].UndoCost / 2;
			PProgress.Modes.Add(mp);
		}

		if (!string.IsNullOrEmpty(PProgress.UserLang))
		{
			Translator.UseLanguage(PProgress.UserLang);
		}
		MyDebug.Log("GUtility::LoadPProgress => " + progressPath + ", coins: " + PProgress.Coins);
	}

	// Also called from the web service's threads.
	public void SavePProgres()
	{
		lock (saveLock)
		{
			if (!string.IsNullOrEmpty(Translator.usedLanguage))
			{
				PProgress.UserLang = Translator.usedLanguage;
			}
			System.IO.File.WriteAllText(progressPath, JsonUtility.ToJson(PProgress));
		}
	}

	public void saveCoinTOPPref()
	{
		PlayerPrefs.SetInt(COINS_PREF, PProgress.Coins);
		PlayerPrefs.Save();
	}

	public void SetDataToiCould()
	{
		Device.DeviceServices.NotAvailable("iCloud");
	}

	public void SyncDataToiCloud()
	{
		Device.DeviceServices.NotAvailable("iCloud");
	}

	public void AddInCoin(int coins)
	{
		PProgress.Coins += coins;
		SavePProgres();
		saveCoinTOPPref();
	}

	// Records a multiplayer result ("youwin", "youlose", "draw") in the mode's progress.
	public void SetGameStatstict(string status)
	{
		if (status.Contains("win"))
		{
			CurPMode.MatchWon++;
		}
		else if (status.Contains("lose"))
		{
			CurPMode.MatchLost++;
		}
	}

	// The player without Facebook plays as a guest "G_...".
	public void CheckFBIDnName()
	{
		bool isChanged = false;
		if (string.IsNullOrEmpty(PProgress.MyFBInfo.ID))
		{
			PProgress.MyFBInfo.ID = "G_" + GetDummyID();
			isChanged = true;
		}
		if (string.IsNullOrEmpty(PProgress.MyFBInfo.Name))
		{
			PProgress.MyFBInfo.Name = PProgress.MyFBInfo.ID;
			isChanged = true;
		}
		if (isChanged)
		{
			SavePProgres();
		}
	}

	public string GetDummyID()
	{
		return Guid.NewGuid().ToString("N").Substring(0, 12);
	}

	#endregion

	#region Game start

	private void SetMode(int index)
	{
		CurEMode = modeSettings[index];
		CurPMode = PProgress.Modes[index];
	}

	// "StartGame": args.Data is the mode's index (GameType).
	public void StartGame(ButtonEventArgs args)
	{
		int index;
		int.TryParse(args.Data, out index);
		// a first-time player's single-player game is the tutorial, on Classic; a multiplayer game counts as having passed it
		if (PProgress.IsTutorial && index != (int)GameType.Multiplayer)
		{
			index = (int)GameModes.Classic;
		}
		else if (PProgress.IsTutorial)
		{
			PProgress.IsTutorial = false;
			SavePProgres();
		}
		MyDebug.Log("GUtility::StartGame => mode " + index);

		SetMode(index);
		GameEngine.CurrentLayer = "Wait";
		Application.LoadLevel("GamePlay");
	}

	// "GoToHome": Home on the game-over screen or in the game; the board was saved after the last move.
	public void GoToHome(ButtonEventArgs args)
	{
		GameEngine.CurrentLayer = "Wait";
		Application.LoadLevel("MainMenu");
	}

	public void OnScreenChange(string screenName, string status)
	{
		if (ScreenChangeEvent != null)
		{
			ScreenChangeEvent(screenName, status);
		}
	}

	#endregion

	#region Custom popup

	public void ShowCustMessage(string title, string msg, string msg2 = "", MessageButtonStyle style = MessageButtonStyle.OK,
		string[] newTexts = null, string[] oldTexts = null)
	{
		MyDebug.Log("GUtility::ShowCustMessage => " + title + ", " + msg + ", " + msg2 + ", " + style + ", layer: " + GameEngine.CurrentLayer);
		if (!IsCustPopupOn)
		{
			ShowMsgLastLayer = GameEngine.CurrentLayer;
		}
		IsCustPopupOn = true;

		// active first: its labels translate themselves on their first activation
		CustPopup.SetActive(true);
		SetPopupText(CustTitleTT, title);
		SetPopupText(CustMessageTT, msg);
		SetPopupText(CustMessage2TT, msg2);
		if (newTexts != null && oldTexts != null)
		{
			TextMesh message = CustMessageTT.GetComponent<TextMesh>();
			for (int i = 0; i < newTexts.Length && i < oldTexts.Length; i++)
			{
				message.text = message.text.Replace(oldTexts[i], newTexts[i]);
			}
		}

		CustOKButton.gameObject.SetActive(style == MessageButtonStyle.OK);
		CustYesButton.gameObject.SetActive(style == MessageButtonStyle.YesNo);
		CustNoButton.gameObject.SetActive(style == MessageButtonStyle.YesNo);

		StartCoroutine(PunchInObjects(new List<GameObject> { CustPopup }, false));
		GameEngine.CurrentLayer = CUST_POPUP_LAYER;
	}

	private void SetPopupText(TextTranslator tt, string key)
	{
		tt.gameObject.SetActive(!string.IsNullOrEmpty(key));
		if (string.IsNullOrEmpty(key))
		{
			return;
		}
		tt.key = key;
		tt.Refresh();
	}

	// A popup button: "OK", "Yes" or "No".
	private void CustPopupClicked(ButtonEventArgs args)
	{
		MyDebug.Log("GUtility::CustPopupClicked => " + args.Data + ", back to: " + ShowMsgLastLayer);
		iTween.Stop(CustPopup);
		CustPopup.SetActive(false);
		IsCustPopupOn = false;

		string layer = ShowMsgLastLayer;
		ShowMsgLastLayer = string.Empty;
		if (!string.IsNullOrEmpty(layer))
		{
			GameEngine.CurrentLayer = layer;
		}

		if (CustomPoupupClickedEvent != null)
		{
			CustomPoupupClickedEvent(args.Data);
		}
	}

	// Not enough coins: Yes opens the store (the listeners of CustomPoupupClickedEvent do it).
	public void NotEnoughCoin(string msgKey)
	{
		Alert = AlertType.NotEnoughCoin;
		ShowCustMessage("oops", "notEnoughCoins", msgKey, MessageButtonStyle.YesNo);
	}

	public bool ShowInternetConnection()
	{
		if (GameEngine.IsInternetConnection())
		{
			return true;
		}
		ShowCustMessage("oops", "noInternet");
		return false;
	}

	public void ShowTopNotification(string key)
	{
		StopCoroutine("TopNotificationRoutine");
		StartCoroutine("TopNotificationRoutine", key);
	}

	private IEnumerator TopNotificationRoutine(string key)
	{
		List<GameObject> objects = new List<GameObject> { TopNotification };
		TopNotificationTT.key = key;
		TopNotification.SetActive(true);
		TopNotificationTT.Refresh();
		yield return StartCoroutine(PunchInObjects(objects, true));
		yield return StartCoroutine(GameEngine.Wait(TopNotificationTime));
		yield return StartCoroutine(PunchOutObjects(objects, 0f, 0.1f));
		TopNotification.SetActive(false);
	}

	#endregion

	#region Friend challenge messages

	public void ShowMMes(MMesType type)
	{
		MyDebug.Log("GUtility::ShowMMes => " + type + ", layer: " + GameEngine.CurrentLayer);
		if (!GameEngine.CurrentLayer.Equals(MMES_LAYER))
		{
			MMLastLayer = GameEngine.CurrentLayer;
		}

		string key = type.ToString();
		MMesTT.key = char.ToLowerInvariant(key[0]) + key.Substring(1);
		MMesPopup.SetActive(true);
		MMesTT.Refresh();
		// waiting for the friend's answer cannot be dismissed; it ends in an answer or "friend busy"
		MMesCloseButton.gameObject.SetActive(type != MMesType.FriendStatus);

		GameEngine.CurrentLayer = MMES_LAYER;
	}

	public void HideMMes(ButtonEventArgs args)
	{
		MMesPopup.SetActive(false);
		if (GameEngine.CurrentLayer.Equals(MMES_LAYER) && !string.IsNullOrEmpty(MMLastLayer))
		{
			GameEngine.CurrentLayer = MMLastLayer;
		}
		MMLastLayer = string.Empty;
	}

	public void ShowProgessDialog(string title, string message)
	{
		LoadingIcon.SetActive(true);
	}

	public void HideProgessDialog()
	{
		LoadingIcon.SetActive(false);
	}

	#endregion

	#region Menu animations

	public IEnumerator PunchInObjects(List<GameObject> objects)
	{
		yield return StartCoroutine(PunchInObjects(objects, true));
	}

	public IEnumerator PunchInObjects(List<GameObject> objects, bool isWait)
	{
		yield return StartCoroutine(PunchInObjects(objects, 1f, 0.25f, 0f, isWait, 0f, 0.05f));
	}

	// Scales each object from fromScale to scale, one after another (gap seconds apart); isWait waits for the last.
	public IEnumerator PunchInObjects(List<GameObject> objects, float scale, float time, float delay,
		bool isWait = true, float fromScale = 0f, float gap = 0f)
	{
		for (int i = 0; i < objects.Count; i++)
		{
			GameObject go = objects[i];
			iTween.Stop(go);
			go.transform.localScale = new Vector3(fromScale, fromScale, 1f);
			iTween.ScaleTo(go, iTween.Hash("x", scale, "y", scale, "time", time, "delay", delay + i * gap,
				"islocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBack));
		}
		if (isWait)
		{
			yield return StartCoroutine(GameEngine.Wait(delay + time + Math.Max(0, objects.Count - 1) * gap));
		}
	}

	public IEnumerator PunchOutObjects(List<GameObject> objects, float scale, float time, float delay = 0f)
	{
		foreach (GameObject go in objects)
		{
			iTween.Stop(go);
			iTween.ScaleTo(go, iTween.Hash("x", scale, "y", scale, "time", time, "delay", delay,
				"islocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.easeInBack));
		}
		yield return StartCoroutine(GameEngine.Wait(delay + time));
	}

	// Full size while the translators lay out their text.
	public void ScaleObjTo_1_1_1_forLang(List<GameObject> objects)
	{
		foreach (GameObject go in objects)
		{
			iTween.Stop(go);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	// Hidden, ready to punch in.
	public void ScaleObjTo_0_0_1_forLang(List<GameObject> objects)
	{
		foreach (GameObject go in objects)
		{
			iTween.Stop(go);
			go.transform.localScale = new Vector3(0f, 0f, 1f);
		}
	}

	public void FadeInFakeTint(float time)
	{
		FakeTint.SetActive(true);
		iTween.Stop(FakeTint);
		iTween.ColorTo(FakeTint, iTween.Hash("a", 1f, "time", time, "ignoretimescale", true, "easetype", iTween.EaseType.linear));
	}

	public void FadeOutFakeTint(float time)
	{
		iTween.Stop(FakeTint);
		iTween.ColorTo(FakeTint, iTween.Hash("a", 0f, "time", time, "ignoretimescale", true, "easetype", iTween.EaseType.linear));
	}

	public void Fade(GameObject go, float alpha, float time)
	{
		iTween.ColorTo(go, iTween.Hash("a", alpha, "time", time, "easetype", iTween.EaseType.linear));
	}

	public void StartPumpObject(GameObject go)
	{
		if (!pumpScales.ContainsKey(go))
		{
			pumpScales[go] = go.transform.localScale;
		}
		Vector3 scale = pumpScales[go];
		iTween.Stop(go);
		iTween.ScaleTo(go, iTween.Hash("x", scale.x * 1.15f, "y", scale.y * 1.15f, "time", 0.5f, "islocal", true,
			"looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
	}

	public void StopPumpObject(GameObject go)
	{
		iTween.Stop(go);
		Vector3 scale;
		if (pumpScales.TryGetValue(go, out scale))
		{
			go.transform.localScale = scale;
			pumpScales.Remove(go);
		}
	}

	// Moves an object from one camera's view to the other's, at the same place on the screen.
	public void ChangeCam(GameObject go, Camera fromCam, Camera toCam)
	{
		Vector3 viewPos = fromCam.WorldToViewportPoint(go.transform.position);
		go.transform.position = toCam.ViewportToWorldPoint(viewPos);

		// the first layer that only the new camera renders
		for (int layer = 0; layer < 32; layer++)
		{
			int bit = 1 << layer;
			if ((toCam.cullingMask & bit) != 0 && (fromCam.cullingMask & bit) == 0)
			{
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				{
					t.gameObject.layer = layer;
				}
				break;
			}
		}
	}

	#endregion

	#region Particles

	public GameObject GetMoveObj(Vector3 position)
	{
		return Instantiate(MoveObj, position, Quaternion.identity) as GameObject;
	}

	public void CreateScoreParticle(Vector3 position)
	{
		GameObject go = Instantiate(ScoreParticle, position, Quaternion.identity) as GameObject;
		go.SetActive(true);
		PrefabsFactory.Destroy(go, ParticleLife);
	}

	public void CreateSmokeParticle(Transform target)
	{
		GameObject go = Instantiate(SmokeParticle, target.position, Quaternion.identity) as GameObject;
		go.SetActive(true);
		PrefabsFactory.Destroy(go, ParticleLife);
	}

	public void CreateBestScoreParticle()
	{
		GameObject go = Instantiate(BestScoreParticle) as GameObject;
		go.SetActive(true);
		PrefabsFactory.Destroy(go, ParticleLife);
	}

	#endregion

	#region Translations

	public void UpdateButtonStrings()
	{
		foreach (TextTranslator tt in FindObjectsOfType<TextTranslator>())
		{
			tt.Refresh();
		}
	}

	#endregion

	#region Score reports

	// Leaderboards of the platform: 1 Classic, 2 Challenge.
	public void ReportHighScore(int score, int board)
	{
		PluginManager.ReportScore(score, board);
	}

	public void ReportZENVINIAHighScore(int score, string category = null)
	{
		if (!ZENVINIAHandler.IsInitialized())
		{
			MyDebug.Log("GUtility::ReportZENVINIAHighScore => ZENVINIA is not initialized, " + score + " not reported");
			return;
		}
		ZENVINIAHandler.ReportScore(score, score.ToString(), null, null, category);
	}

	// Coins won in multiplayer add up on the ZENVINIA challenge.
	public void ReportMPAMPWFHighScore(int coins)
	{
		if (!ZENVINIAHandler.IsInitialized())
		{
			MyDebug.Log("GUtility::ReportMPAMPWFHighScore => ZENVINIA is not initialized, " + coins + " not reported");
			return;
		}
		ZENVINIAHandler.ReportAdditiveHighscore(coins);
	}

	#endregion

	#region Plugins

	public string GetAidemRemoteParameter(string key)
	{
		return PluginManager.GetRemoteParameter(key);
	}

	public string GetValvitixRemoteParameter(string key)
	{
		return PluginManager.GetRemoteParameter(key);
	}

	public bool IsAidemMoreGameAvail()
	{
		return PluginManager.IsMoreGamesAvailable();
	}

	public bool IsVideoCoinsAvail()
	{
		return PluginManager.IsVideoAvailable();
	}

	public bool IsValvitixBannerGamePlayOn()
	{
		return !PProgress.IsRemoveAds && GetValvitixRemoteParameter("GAME_BANNER_ON_GAMEPLAY").ToUpper().Equals("TRUE");
	}

	// The power-up screen offered when the board is full, instead of the game over.
	public bool IsEndScreenPowerUpPopupAllow()
	{
		return GetValvitixRemoteParameter("GAME_END_SCREEN_POWERUP").ToUpper().Equals("TRUE");
	}

	public void ShowBannerMenu()
	{
		if (PProgress.IsRemoveAds)
		{
			PluginManager.HideBanner();
			return;
		}
		PluginManager.ShowBannerWithVariant("MENU", BannerPosition.bottom_center);
	}

	public void ShowInterstitial()
	{
		if (PProgress.IsRemoveAds)
		{
			return;
		}
		PluginManager.ShowInterstitialWithVariant(CurMenu.ToString());
	}

	public void CacheAdVariants()
	{
		if (PProgress.IsRemoveAds)
		{
			return;
		}
		PluginManager.CacheInterstitial();
	}

	public void AskForReview(ButtonEventArgs args)
	{
		PluginManager.AskForReview();
	}

	#endregion

	#region Pages

	// The main menu's Like offer and the game over's button open the game's Facebook page, the Follow offers its
	// Twitter page; the first visit of each earns the page's reward once.
	private void CheckFBPage(ButtonEventArgs args)
	{
		VisitPage("FACEBOOK_PAGE", "GAME_REWARD_FACEBOOK", ref PProgress.IsAppLikedOnFacebook, "SetFBBribe");
	}

	private void CheckTwitterPage(ButtonEventArgs args)
	{
		VisitPage("TWITTER_PAGE", "GAME_REWARD_TWITTER", ref PProgress.IsAppFollowedOnTwitter, "SetTwitterBribe");
	}

	private void VisitPage(string page, string rewardKey, ref bool isRewarded, string offerNotification)
	{
		if (!ShowInternetConnection()) return;

		PluginManager.LogEvent("click_" + page.ToLower());
		if (!PluginManager.OpenPage(page)) return;

		int amt = 0;
		int.TryParse(GetAidemRemoteParameter(rewardKey), out amt);
		if (PluginManager.IsInReview() || amt <= 0 || isRewarded) return;

		isRewarded = true;
		AddInCoin(amt);
		SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, offerNotification));
	}

	#endregion

	#region ReplayKit

	public bool IsVideoRecorded()
	{
		return false;
	}

	public void StartReplyKitRecording()
	{
		Device.DeviceServices.NotAvailable("ReplayKit");
	}

	public void StopReplyKitRecording()
	{
		Device.DeviceServices.NotAvailable("ReplayKit");
	}

	public void UpdateReplyKitTick()
	{
		Device.DeviceServices.NotAvailable("ReplayKit");
	}

	public void UpdateReplyKitIndicator()
	{
		Device.DeviceServices.NotAvailable("ReplayKit");
	}

	#endregion
}
