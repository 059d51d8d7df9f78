/*
 * Drives the career leaderboard window, which has a regular and an additive view, each with its
 * own global, country and friends tabs. Awake creates a persistent ChallengeModeScreenControl that
 * receives the active view's ranking list and handles refresh, Facebook login and invites. Show
 * picks the view by ranking type, then shows rankings or the single-player panel according to the
 * state set by the SinglePlayer and Rankings buttons. Tab clicks highlight the matching tab in
 * both sets and report the filter through changeRankingButtonClicked, so Show must have stored a
 * callback before any tab is clicked.
 */
using ZENVINIA;
using System.Collections.Generic;
using UnityEngine;

namespace ZENVINIA
{
	public class CareerWindowControl : WindowControl
	{
		public delegate void ChallengeHandler(string id);
		public delegate void ChangeRanking(ChallengeRankingFilter rankingType);

		/// <summary>
		/// careerWindowView points at one of these two; Show switches between them by ranking type.
		/// </summary>
		public CareerWindowView regularCareerWindowView, additiveCareerWindowView;

		[HideInInspector] public CareerWindowView careerWindowView;

		[HideInInspector] public ChallengeModeScreenControl challengeModeScreenControl;

		public CareerTab globalTab;
		public CareerTab countryTab;
		public CareerTab friendsTab;

		public CareerTab globalTabAdditive;
		public CareerTab countryTabAdditive;
		public CareerTab friendsTabAdditive;

		/// <summary>
		/// Set by Show; a null argument to Show keeps the previous callback.
		/// </summary>
		public ChangeRanking changeRankingButtonClicked;

		public enum LeaderboardWindowState
		{
			SinglePlayer,
			Ranking
		}

		/// <summary>
		/// Kept across Show calls, so the window reopens in whichever panel was last chosen.
		/// </summary>
		private LeaderboardWindowState leaderboardWindowState = LeaderboardWindowState.Ranking;

		private void Awake()
		{
			careerWindowView = regularCareerWindowView;

			// Each Awake creates another GameObject; DontDestroyOnLoad keeps it alive through
			// scene loads.
			GameObject challengeModeScreenControlGameObject = new GameObject("ChallengeModeScreenControl");
			challengeModeScreenControlGameObject.AddComponent<ChallengeModeScreenControl>();
			DontDestroyOnLoad(challengeModeScreenControlGameObject);
			challengeModeScreenControl =
				challengeModeScreenControlGameObject.GetComponent<ChallengeModeScreenControl>();
		}

		public void Show(List<Ranking> rankings, ChangeRanking _changeRankingButtonClicked,
			ChallengeRankingType challengeRankingType)
		{
			Init();

			// The override is read from the view that matches the ranking type, not from
			// careerWindowView, because that field is switched only after Show succeeds. For
			// example, Highscore with the regular view set to TakesControl makes
			// isTakingFullControl true, while DontOverride leaves the inherited value untouched.
			if (challengeRankingType == ChallengeRankingType.Highscore &&
			    regularCareerWindowView.doesOverrideWindowControlTakingControl !=
			    WindowView.DoesOverrideWindowControlTakingControl.DontOverride)
			{
				isTakingFullControl = regularCareerWindowView.doesOverrideWindowControlTakingControl ==
				                      WindowView.DoesOverrideWindowControlTakingControl.TakesControl;
			}

			if (challengeRankingType == ChallengeRankingType.HighscoreAdditive &&
			    additiveCareerWindowView.doesOverrideWindowControlTakingControl !=
			    WindowView.DoesOverrideWindowControlTakingControl.DontOverride)
			{
				isTakingFullControl = additiveCareerWindowView.doesOverrideWindowControlTakingControl ==
				                      WindowView.DoesOverrideWindowControlTakingControl.TakesControl;
			}

			// Returns before touching the view when the base Show reports false, so
			// careerWindowView and the list keep their previous values.
			if (!Show())
				return;

			if (challengeRankingType == ChallengeRankingType.HighscoreAdditive)
				careerWindowView = additiveCareerWindowView;
			else
				careerWindowView = regularCareerWindowView;

			// Hands the chosen view's list to the screen control so its refresh acts on what is
			// shown.
			challengeModeScreenControl.list = careerWindowView.carrerRankingsList;

			if (_changeRankingButtonClicked != null)
				changeRankingButtonClicked = _changeRankingButtonClicked;

			if (leaderboardWindowState == LeaderboardWindowState.Ranking)
				careerWindowView.ShowRankings(rankings);
			else
				careerWindowView.ShowSingle();
		}

		/// <summary>
		/// Its body runs once per instance; each present tab is wired to the handler for its
		/// filter, regular and additive tabs share handlers, and missing tabs are skipped.
		/// </summary>
		public void Init()
		{
			if (isInitialized)
				return;

			base.Init();

			if (globalTab != null)
				globalTab.Init(() => { GlobalButton(); });

			if (globalTabAdditive != null)
				globalTabAdditive.Init(() => { GlobalButton(); });

			if (countryTab != null)
				countryTab.Init(() => { CountryButton(); });

			if (countryTabAdditive != null)
				countryTabAdditive.Init(() => { CountryButton(); });

			if (friendsTab != null)
				friendsTab.Init(() => { FriendsButton(); });

			if (friendsTabAdditive != null)
				friendsTabAdditive.Init(() => { FriendsButton(); });

			// Starts with Global highlighted; this changes only visuals and does not call the
			// ranking callback.
			SetActiveTab(ChallengeRankingFilter.Global);

			isInitialized = true;
		}

		public void DisplayError(bool enabled)
		{
			careerWindowView.DisplayError(enabled);
		}

		private void OnDisable()
		{
			// Unity's null check also skips this when the control has been destroyed.
			if (challengeModeScreenControl != null)
				challengeModeScreenControl.isHidden = true;
		}

		public void PlayButton()
		{
			ZENVINIAHandler.StartChallengeGame(true);
		}

		public void BackButton()
		{
			ZENVINIAHandler.HideChallengeScreen();
		}

		public void GlobalButton()
		{
			SetActiveRanking(ChallengeRankingFilter.Global);
		}

		public void CountryButton()
		{
			SetActiveRanking(ChallengeRankingFilter.Country);
		}

		public void FriendsButton()
		{
			SetActiveRanking(ChallengeRankingFilter.Friends);
		}

		public void RefreshButton()
		{
			challengeModeScreenControl.RefreshButton();
		}

		// POPUPS
		public void LoginToFBButton()
		{
			challengeModeScreenControl.LoginToFB();
		}

		public void InviteAFriendButton()
		{
			challengeModeScreenControl.InviteFriends();
		}

		// CONTROL

		public void ShowLoginPopup()
		{
			// The login popup replaces the labels; nothing here turns them back on.
			careerWindowView.loginPopup.SetActive(true);
			careerWindowView.labels.SetActive(false);
		}

		public void ShowInviteFriendsPopup()
		{
			careerWindowView.inviteFriendsPopup.SetActive(true);
		}

		public void ShowNoFriendsPopup()
		{
			careerWindowView.noFriendsPopup.SetActive(true);
		}

		/// <summary>
		/// Highlights first, then notifies; changeRankingButtonClicked is called without a null
		/// check, so it must have been set through Show.
		/// </summary>
		void SetActiveRanking(ChallengeRankingFilter filter)
		{
			SetActiveTab(filter);

			Debug.Log("SetActiveRanking: " + filter);

			changeRankingButtonClicked(filter);
		}

		/// <summary>
		/// Each present tab in both sets is active only when it matches the filter; Country, for
		/// example, lights countryTab and countryTabAdditive and turns off the other four.
		/// </summary>
		public void SetActiveTab(ChallengeRankingFilter type)
		{
			if (globalTab != null)
				globalTab.SetActive(type == ChallengeRankingFilter.Global);

			if (globalTabAdditive != null)
				globalTabAdditive.SetActive(type == ChallengeRankingFilter.Global);

			if (countryTab != null)
				countryTab.SetActive(type == ChallengeRankingFilter.Country);

			if (friendsTab != null)
				friendsTab.SetActive(type == ChallengeRankingFilter.Friends);

			if (countryTabAdditive != null)
				countryTabAdditive.SetActive(type == ChallengeRankingFilter.Country);

			if (friendsTabAdditive != null)
				friendsTabAdditive.SetActive(type == ChallengeRankingFilter.Friends);
		}

		/// <summary>
		/// Switches only from Ranking, so repeated clicks do nothing; RankingsButton is the mirror
		/// case.
		/// </summary>
		public void SinglePlayerButton()
		{
			if (leaderboardWindowState != LeaderboardWindowState.Ranking)
				return;

			leaderboardWindowState = LeaderboardWindowState.SinglePlayer;

			careerWindowView.SetSingleState();
		}

		public void RankingsButton()
		{
			if (leaderboardWindowState != LeaderboardWindowState.SinglePlayer)
				return;

			leaderboardWindowState = LeaderboardWindowState.Ranking;

			careerWindowView.SetRankingState();
		}

		public void GoldButton()
		{
			// Each medal button uses the same order: report the choice, flag the screen control
			// for a refresh, then close this window.
			ZENVINIAHandler.OnGoldSingleChallenger();

			challengeModeScreenControl.SetRefreshFlags();

			Hide();
		}

		public void SilverButton()
		{
			ZENVINIAHandler.OnSilverSingleChallenger();

			challengeModeScreenControl.SetRefreshFlags();

			Hide();
		}

		public void BronzeButton()
		{
			ZENVINIAHandler.OnBronzeSingleChallenger();

			challengeModeScreenControl.SetRefreshFlags();

			Hide();
		}
	}
}
