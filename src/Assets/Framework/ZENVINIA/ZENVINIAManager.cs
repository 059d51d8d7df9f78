using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using IxlaVel.Gaming.Engine;

namespace ZENVINIA
{
	/// <summary>
	/// Heart of the ZENVINIA plugin: connects to the ZENVINIA servers at start, holds the game's callbacks,
	/// starts challenges and battles and reports highscores.
	/// </summary>
	public class ZENVINIAManager : MonoBehaviour
	{
		/// <summary>Category of the additive highscores (every reported score is added to the player's total).</summary>
		public const string AdditiveCategory = "additive";

		private const string GuestIdKey = "ZENVINIA_GUEST_ID";

		public static ZENVINIAManager Instance { get; private set; }

		/// <summary>Identifier of the game in ZENVINIA.</summary>
		public string appID;
		/// <summary>AMPWFX code of the game.</summary>
		public string ampwfxCode;

		public ZENVINIAScreen zenviniaScreen;
		public CategoryView categoryView;

		public Action ShowMainMultiplayerScreenAction;
		public Action CallbackIfNoRetry;
		public Action PlayChallengeToRecall;

		[HideInInspector] public bool canPushStartGame = true;
		[HideInInspector] public bool forceBackToMainMenu;
		[HideInInspector] public bool isPlayingBattleMode;
		[HideInInspector] public bool categoriesUsed;

		[HideInInspector] public string categoryToShowChallenges;
		[HideInInspector] public string categoryChosen;
		[HideInInspector] public string checkedCategory = "open";

		[HideInInspector] public Avatar opponentAvatar;

		private PlayChallenge playChallenge;
		private PlayChallengeOld playChallengeOld;
		private PlayChallengeWithParameters playChallengeWithParameters;
		private BackFromBattlesScreen backFromBattlesScreen;

		/// <summary>Category of the challenges shown last.</summary>
		private string challengeCategory = "open";
		private bool downloadGhost;
		/// <summary>The opponent of the challenge being played: its report shows the result against it.</summary>
		private Ranking challengedOpponent;
		/// <summary>The player whose highscore info gave opponentAvatar.</summary>
		private string opponentAvatarPlayerId;

		private ChallengeModeScreenControl challengeModeScreenControl
		{
			get { return ZENVINIASingleton<ScreenControl>.Instance.careerWindowControl.challengeModeScreenControl; }
		}

		#region Start-up

		private void Awake()
		{
			if (Instance != null && Instance != this)
			{
				Destroy(gameObject);
				return;
			}

			Instance = this;
			DontDestroyOnLoad(gameObject);
			// the game's scores go to the categories its configuration lists, whichever start it uses
			categoriesUsed = ConfigurationManager.GetCategories().Count > 0;

			ZENVINIARequests.errorDelegate = OnRequestError;
			MultiplayerState.isZENVINIAInitialized = false;
			PluginManager.FacebookLoginEvent += OnFacebookLogin;
		}

		private void OnDestroy()
		{
			PluginManager.FacebookLoginEvent -= OnFacebookLogin;
		}

		/// <summary>
		/// A guest who logs in to Facebook anywhere in the game (settings, a resumed session) plays on with the Facebook id.
		/// </summary>
		private void OnFacebookLogin()
		{
			if (!MultiplayerState.isZENVINIAInitialized || !PlayerProfile.isLoggedInAsGuest)
				return;

			PlayerProfile.myNickname = PluginManager.FacebookUserName();
			Client.Instance.LoginToFacebookRequest();
		}

		/// <summary>
		/// Connects to ZENVINIA: the app-info server gives the battle server, then the player is known
		/// by the Facebook id, or by a guest id the server gives once and the device remembers.
		/// </summary>
		private void Start()
		{
			ZENVINIARequests.SetAppInfoServer(PluginManager.GetLocalParameter("ZENVINIA_APPINFO_SERVER"));

			if (PluginManager.IsFacebookLoggedIn())
				ZENVINIARequests.Init(appID, ampwfxCode, Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
			else if (PlayerPrefs.HasKey(GuestIdKey))
				ZENVINIARequests.Init(appID, ampwfxCode, PlayerPrefs.GetString(GuestIdKey));
			else
				ZENVINIARequests.Init(appID, ampwfxCode);

			Client.Instance.requestQueue.Add(ZENVINIARequests.GetApplicationInfo(GetApplicationInfoSuccessful));
		}

		private void GetApplicationInfoSuccessful()
		{
			if (PluginManager.IsFacebookLoggedIn())
			{
				SetFacebookPlayerData();
				Initialized(false);
			}
			else
			{
				UseGuestId(() => Initialized(true));
			}
		}

		/// <summary>
		/// The Facebook player's name, and the friends that the game's web service knows for the Friends tab.
		/// </summary>
		public void SetFacebookPlayerData()
		{
			string name = Singleton<GUtility>.Me.PProgress.MyFBInfo.Name;
			string[] friendsIds = Singleton<WebService>.Me.WBGetFriendList().ConvertAll(friend => friend.ID).ToArray();
			Client.Instance.requestQueue.Add(ZENVINIARequests.SetPlayerData(null, name, friendsIds, name));
		}

		/// <summary>
		/// Plays as the guest this device got from the server; asks the server for one the first time.
		/// </summary>
		private void UseGuestId(Action then)
		{
			if (PlayerPrefs.HasKey(GuestIdKey))
			{
				ZENVINIARequests.SetPlayerId(PlayerPrefs.GetString(GuestIdKey));
				then();
				return;
			}

			Client.Instance.requestQueue.Add(ZENVINIARequests.GetGuestId((guestId, pub) =>
			{
				PlayerPrefs.SetString(GuestIdKey, guestId);
				PlayerPrefs.Save();
				ZENVINIARequests.SetPlayerId(guestId);
				then();
			}));
		}

		private void Initialized(bool asGuest)
		{
			PlayerProfile.isLoggedInAsGuest = asGuest;
			PlayerProfile.myNickname = asGuest ? "Guest" : Singleton<GUtility>.Me.PProgress.MyFBInfo.Name;
			Client.Instance.isLoggedIn = true;

			MultiplayerState.isZENVINIAInitialized = true;
			MyDebug.Log("ZENVINIA initialized, player " + ZENVINIARequests.playerID);

			ZENVINIAHandler.OnInitialized();
			CheckReward();
		}

		/// <summary>
		/// Asks the server for the rewards the player's rankings earned and has them authenticated.
		/// </summary>
		public void CheckReward()
		{
			Client.Instance.requestQueue.Add(ZENVINIARequests.GetReward((rewardsJson, ranksJson, authorization, hashstamp, error) =>
			{
				if (rewardsJson != null && error == null)
					AuthenticateReward(rewardsJson, ranksJson, authorization, hashstamp);
			}));
		}

		/// <summary>
		/// Grants the rewards (shown; their coins through ZENVINIAHandler.RewardEvent) only when AuthReward answers,
		/// for the stamp of the request that brought them, the authorization they came with.
		/// </summary>
		public void AuthenticateReward(string rewardsJson, string ranksJson, string authorization, string hashstamp)
		{
			List<Reward> rewards = ResponseParser.Reward(rewardsJson, ranksJson);
			Client.Instance.requestQueue.Add(ZENVINIARequests.AuthReward((code, currentHashstamp, rewardHashstamp) =>
			{
				if (string.IsNullOrEmpty(code) || code != authorization)
				{
					MyDebug.Log("ZENVINIA: reward of " + rewardHashstamp + " not authenticated, not granted");
					return;
				}

				MultiplayerState.isUIEnabled = true;
				foreach (Reward reward in rewards)
					ZENVINIASingleton<ScreenControl>.Instance.rewardWindowControl.Show(reward);
			}, hashstamp));
		}

		private void OnRequestError(string message)
		{
			MyDebug.Log("ZENVINIA request failed: " + message);

			challengeModeScreenControl.DisplayError();

			if (ZENVINIASingleton<ScreenControl>.Instance.rankingWindowControl.isRegistered)
				ZENVINIASingleton<ScreenControl>.Instance.popupWindowControl.Show("Error", message, null);
		}

		#endregion

		#region Game's callbacks

		public void InitZENVINIAManager(PlayChallenge playChallenge, BackFromBattlesScreen backFromBattlesScreen)
		{
			PassDelegates(playChallenge, backFromBattlesScreen);
		}

		public void InitZENVINIAManager(PlayChallengeWithParameters playChallenge, BackFromBattlesScreen backFromBattlesScreen, List<AvatarInfo> avatarInfos)
		{
			categoriesUsed = true;

			List<Avatar> avatars = ConfigurationManager.GetAvatars();
			foreach (var avatarInfo in avatarInfos)
			{
				Avatar avatar = ConfigurationManager.GetAvatar(avatarInfo.id);
				if (avatar == null)
				{
					MyDebug.Log("ZENVINIA: unknown avatar " + avatarInfo.id);
					continue;
				}

				Avatar updatedAvatar = new Avatar(avatar, avatarInfo.level, avatarInfo.isAvailable);
				updatedAvatar.inappId = avatarInfo.inappId ?? avatar.inappId;
				avatars[avatars.IndexOf(avatar)] = updatedAvatar;
			}

			PassDelegates(playChallenge, backFromBattlesScreen);
		}

		public void InitZENVINIAManager(PlayChallengeOld playChallenge, BackFromBattlesScreen backFromBattlesScreen)
		{
			PassDelegates(playChallenge, backFromBattlesScreen);
		}

		public void PassDelegates(PlayChallenge playChallenge, BackFromBattlesScreen backFromBattlesScreen)
		{
			this.playChallenge = playChallenge;
			playChallengeOld = null;
			playChallengeWithParameters = null;
			this.backFromBattlesScreen = backFromBattlesScreen;
		}

		public void PassDelegates(PlayChallengeWithParameters playChallenge, BackFromBattlesScreen backFromBattlesScreen)
		{
			this.playChallenge = null;
			playChallengeOld = null;
			playChallengeWithParameters = playChallenge;
			this.backFromBattlesScreen = backFromBattlesScreen;
		}

		public void PassDelegates(PlayChallengeOld playChallenge, BackFromBattlesScreen backFromBattlesScreen)
		{
			this.playChallenge = null;
			playChallengeOld = playChallenge;
			playChallengeWithParameters = null;
			this.backFromBattlesScreen = backFromBattlesScreen;
		}

		/// <summary>
		/// Starts the game's round through the callback the game registered.
		/// </summary>
		private void Play(string primaryData, byte[] additionalData, Category category, Avatar avatar)
		{
			if (playChallengeWithParameters != null)
				playChallengeWithParameters(primaryData, additionalData, category, avatar);
			else if (playChallenge != null)
				playChallenge(primaryData, additionalData);
			else if (playChallengeOld != null)
				playChallengeOld(primaryData, additionalData == null ? null : Encoding.ASCII.GetString(additionalData));
			else
				MyDebug.Log("ZENVINIA: the game registered no PlayChallenge callback (ZENVINIAHandler.StartZENVINIAManager)");
		}

		#endregion

		#region Facebook

		/// <summary>
		/// The player logged out of Facebook in the game's settings: play on as the device's guest.
		/// </summary>
		public void LogoutFBFromSettings()
		{
			PluginManager.FacebookLogout();

			UseGuestId(() =>
			{
				PlayerProfile.isLoggedInAsGuest = true;
				PlayerProfile.myNickname = "Guest";
				challengeModeScreenControl.SetRefreshFlags();
				ZENVINIAHandler.LoggedOutEvent();
			});
		}

		public void MultiShare()
		{
			Device.DeviceServices.NotAvailable("sharing (" + ShareMessages.shareTitle + " - " + ShareMessages.shareScoreMessage + ")");
		}

		#endregion

		#region Challenges

		public void ShowChallengeScreen(ChallengeRankingType type, string category)
		{
			categoryToShowChallenges = category;

			if (categoriesUsed && category != null && ConfigurationManager.IsCorrectCategory(category))
				checkedCategory = category;

			challengeCategory = type == ChallengeRankingType.HighscoreAdditive ? AdditiveCategory : checkedCategory;

			MultiplayerState.isUIEnabled = true;

			challengeModeScreenControl.Show(type, challengeCategory);
			CheckReward();
		}

		public void HideChallengeScreen()
		{
			challengeModeScreenControl.Hide();
		}

		/// <summary>
		/// Plays against the opponent chosen on the challenge screen: downloads the opponent's ghost when asked,
		/// then starts the game's round. With categories the player first chooses an avatar.
		/// </summary>
		public void StartChallengeGame(bool downloadGhost)
		{
			this.downloadGhost = downloadGhost;
			isPlayingBattleMode = false;
			PlayChallengeToRecall = () => StartChallengeGame(downloadGhost);

			if (categoriesUsed)
			{
				Ranking opponent = ChallengeModeScreenControl.selectedOpponent;
				bool isChallenged = opponent != null && opponent != ChallengeModeScreenControl.myRanking && opponentAvatar != null && opponent.id == opponentAvatarPlayerId;

				ZENVINIAHandler.HideChallengeScreen();
				ZENVINIASingleton<ScreenControl>.Instance.chooseAvatarWindowControl.Show(
					ConfigurationManager.GetCategories().Find(x => x.categoryId == checkedCategory), null, isChallenged,
					isChallenged ? opponent.nickname : null, isChallenged ? opponent.sprite : null);
				return;
			}

			DownloadGhostAndPlay(null, null);
		}

		public void PlayChallengeWithCategory(Category category, Avatar avatar)
		{
			categoryChosen = category != null ? category.categoryId : null;

			ZENVINIASingleton<ScreenControl>.Instance.chooseAvatarWindowControl.Hide();

			DownloadGhostAndPlay(category, avatar);
		}

		private void DownloadGhostAndPlay(Category category, Avatar avatar)
		{
			challengeModeScreenControl.SetRefreshFlags();
			ZENVINIAHandler.HideChallengeScreen();

			Ranking opponent = ChallengeModeScreenControl.selectedOpponent;
			challengedOpponent = opponent != null && opponent.id != ZENVINIARequests.playerID ? opponent : null;

			if (!downloadGhost || opponent == null || opponent.id == ZENVINIARequests.playerID)
			{
				Play(null, null, category, avatar);
				return;
			}

			Request request = ZENVINIARequests.GetHighscoreInfo(info => GetHighscoreInfoSuccessful(info, category, avatar), opponent.id, challengeCategory);
			request.RequestSent = () =>
			{
				ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Show("DownloadingOpponent", "DOWNLOADING OPPONENT...");
			};
			Client.Instance.requestQueue.Add(request);
		}

		private void GetHighscoreInfoSuccessful(HighscoreInfo info, Category category, Avatar avatar)
		{
			if (info != null && info.avatarId != null)
			{
				opponentAvatar = ConfigurationManager.GetAvatar(info.avatarId);
				opponentAvatarPlayerId = info.id;
			}

			if (info == null || string.IsNullOrEmpty(info.additionalDataUrl))
			{
				ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Hide();
				Play(info != null ? info.primaryData : null, null, category, avatar);
				return;
			}

			Client.Instance.requestQueue.Add(ZENVINIARequests.GetAdditionalDataFromGhost(additionalData =>
			{
				ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Hide();
				Play(info.primaryData, string.IsNullOrEmpty(additionalData) ? null : Convert.FromBase64String(additionalData), category, avatar);
			}, info.additionalDataUrl));
		}

		/// <summary>
		/// Reports the score to the highscores (the additive ones when asked); the additional data is stored
		/// as the ghost at the address the server answers.
		/// </summary>
		public void TryReportHighscore(float score, string scoreText = null, string primaryData = null, byte[] additionalData = null, bool additive = false)
		{
			if (!MultiplayerState.isZENVINIAInitialized)
			{
				MyDebug.Log("ZENVINIA is not initialized, the highscore " + score + " is not reported");
				return;
			}

			string category = additive ? AdditiveCategory : (categoryChosen ?? checkedCategory);

			Ranking opponent = challengedOpponent;
			challengedOpponent = null;
			Request request = ZENVINIARequests.ReportHighscore(ghostUrl =>
			{
				ReportHighscoreSuccessful(ghostUrl, additionalData);
				if (opponent != null)
					ShowChallengeResult(score, scoreText, opponent);
			}, category, score, scoreText, primaryData);
			Client.Instance.requestQueue.Add(request);

			challengeModeScreenControl.SetRefreshFlags();
		}

		private void ShowChallengeResult(float score, string scoreText, Ranking opponent)
		{
			CallbackIfNoRetry = () => { };
			Result result = new Result(PlayerProfile.myNickname, scoreText ?? score.ToString(), (int)score,
				string.IsNullOrEmpty(opponent.nickname) ? "Guest" : opponent.nickname, opponent.scoreText, (int)opponent.score, false,
				score > opponent.score ? Result.Winner.Player : score < opponent.score ? Result.Winner.Opponent : Result.Winner.Draw);
			ZENVINIAHandler.ShowSinglePlayerResultScreen(result);
		}

		private void ReportHighscoreSuccessful(string ghostUrl, byte[] additionalData)
		{
			if (additionalData == null || string.IsNullOrEmpty(ghostUrl))
				return;

			Client.Instance.requestQueue.Add(ZENVINIARequests.SetBattleDataOnGhost(null, ghostUrl, Convert.ToBase64String(additionalData)));
		}

		/// <summary>
		/// Challenges the player of the highscore row.
		/// </summary>
		public void HighscoreButtonClicked(int index)
		{
			ChallengeModeScreenControl.selectedOpponent = PlayerProfile.currentFriendsHighscores[index];

			StartChallengeGame(true);
		}

		#endregion

		#region Battles

		public void ShowMultiplayerScreen(bool show)
		{
			if (show)
			{
				zenviniaScreen.DisplayScreen(true);
				ZENVINIASingleton<ScreenControl>.Instance.mainWindowControl.Show();
				return;
			}

			ZENVINIASingleton<ScreenControl>.Instance.mainWindowControl.Hide();
			zenviniaScreen.DisplayScreen();

			if (backFromBattlesScreen != null)
				backFromBattlesScreen();
		}

		public void ShowBattleScreen()
		{
			zenviniaScreen.DisplayScreen(true);
			zenviniaScreen.ShowStartNewBattleButton(!MultiplayerState.multiplayerBlocked);
			ZENVINIASingleton<ScreenControl>.Instance.battleWindowControl.Show();
		}

		public void ForceCloseMultiplayer()
		{
			ZENVINIASingleton<ScreenControl>.Instance.HideAllWindows();
			zenviniaScreen.DisplayScreen();

			MultiplayerState.isPlayingMultiplayer = false;
			isPlayingBattleMode = false;

			if (forceBackToMainMenu)
			{
				forceBackToMainMenu = false;
				if (backFromBattlesScreen != null)
					backFromBattlesScreen();
			}
		}

		public void PlayWithFriendWithDelay(float delay)
		{
			StartCoroutine(PlayWithFriendAfter(delay));
		}

		private IEnumerator PlayWithFriendAfter(float delay)
		{
			yield return new WaitForSeconds(delay);

			PlayWithFriend();
		}

		/// <summary>
		/// Plays a round whose score starts a battle with a Facebook friend.
		/// </summary>
		private void PlayWithFriend()
		{
			MultiplayerState.actionOnReportScore = MultiplayerState.ActionOnReportScore.StartBattleWithFriend;
			StartBattleRound(PlayWithFriend);
		}

		/// <summary>
		/// Plays a round whose score starts a battle with a random opponent.
		/// </summary>
		public void PlayWithFind()
		{
			MultiplayerState.actionOnReportScore = MultiplayerState.ActionOnReportScore.StartBattle;
			Client.Instance.curBattle = null;
			StartBattleRound(PlayWithFind);
		}

		private void StartBattleRound(Action recall)
		{
			isPlayingBattleMode = true;
			MultiplayerState.isPlayingMultiplayer = true;
			PlayChallengeToRecall = recall;

			ZENVINIASingleton<ScreenControl>.Instance.HideAllWindows();

			Play(null, null, null, null);
		}

		/// <summary>
		/// Shows the player's result at once; the report (reportAction) is sent when the player does not retry.
		/// </summary>
		public void ShowFakeResultScreen(Action reportAction)
		{
			CallbackIfNoRetry = reportAction;

			Battle battle = Client.Instance.curBattle;
			Result result = new Result(PlayerProfile.myNickname, PlayerProfile.lastResultText, (int)PlayerProfile.lastResult,
				battle != null ? battle.opponentName : string.Empty, battle != null ? battle.opponentScoreText : string.Empty, 0,
				false, Result.Winner.None);

			MultiplayerState.isUIEnabled = true;
			ZENVINIASingleton<ScreenControl>.Instance.resultWindowControl.Show(result);
		}

		#endregion
	}
}
