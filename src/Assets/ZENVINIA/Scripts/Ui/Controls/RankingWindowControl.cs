/*
 * Loads leaderboard data for the ranking window and shows it. ShowTopscores picks one of four
 * requests from the mode and filter fields: global or friends, and highscores per category or
 * rankings. Each request is tagged with its type, shows the loading window from its RequestSent
 * callback and is added to the client's request queue. Its success handler hides the loading
 * window, stores the player's rank in PlayerProfile when the server returns one, and passes the
 * array to the view.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace ZENVINIA
{
	public class RankingWindowControl : WindowControl
	{
		public RankingWindowView rankingWindowView;

		/// <summary>
		/// These three fields together select which request ShowTopscores sends.
		/// </summary>
		[HideInInspector] public TopscoresMode topscoresMode;
		[HideInInspector] public TopscoresFilter topscoresFilter;
		[HideInInspector] public RankingType rankingType;

		public enum TopscoresMode
		{
			Highscores, Ranking
		}

		public enum TopscoresFilter
		{
			Global, Friends
		}

		public enum RankingType
		{
			/// <summary>
			/// Overall sends no period; the others map to day, week and month.
			/// </summary>
			Overall, Daily, Weekly, Monthly
		}

		public void Show()
		{
			Init();

			if (!base.Show())
				return;

			// Each opening requests fresh data with the current mode and filter.
			ShowTopscores();
		}

		public void Init()
		{
			if (isInitialized)
				return; 

			base.Init();

			rankingWindowView = GetComponent<RankingWindowView>();

			isInitialized = true;
		}

		public void BackButton()
		{
			Hide();
		}

		private bool _focusedOnPlayer;

		public bool focusedOnPlayer
		{
			get
			{
				return _focusedOnPlayer;
			}
			set
			{
				_focusedOnPlayer = value;
			}
		}

		public void ShowTopscores(int? to = null, int? from = null)
		{
			// When categories are used, a checked category of "open" is replaced by the first
			// configured category, and the replacement is stored on the manager.
			if (ZENVINIAManager.Instance.categoriesUsed)
			{
				if (ZENVINIAManager.Instance.checkedCategory == "open")
				{
					ZENVINIAManager.Instance.checkedCategory = ConfigurationManager.GetCategories()[0].categoryId;
				}
			}

			// from is raised to 1 only when both bounds are given, so to 10 with from 0 becomes
			// from 1; from on its own is passed through unchanged.
			if (to.HasValue && from.HasValue)
			{
				if (from.HasValue && from.Value < 1)
				{
					from = 1;
				}
			}

			if (topscoresFilter == TopscoresFilter.Global)
			{
				if (topscoresMode == TopscoresMode.Highscores)
				{
					// Without to, the size defaults to MultiplayerSettings.topScores; the friends
					// requests below ignore to and from.
					GetGlobalHighscoresRequest(ZENVINIAManager.Instance.checkedCategory,
						!to.HasValue ? MultiplayerSettings.topScores : to.Value, from);
				}
				else
				{
					GetGlobalRankingsRequest(!to.HasValue ? MultiplayerSettings.topScores : to.Value, from, rankingType);
				}
			}
			else
			{
				if (topscoresMode == TopscoresMode.Highscores)
				{
					GetFriendsHighscoresRequest(ZENVINIAManager.Instance.checkedCategory, false);
				}
				else
				{
					GetFriendsRankingsRequest();
				}
			}
		}

		/// <summary>
		/// Same category fix as ShowTopscores, but always asks for friends data whatever the filter
		/// field holds.
		/// </summary>
		public void ShowFriendsHighscores(string category)
		{
			if (ZENVINIAManager.Instance.categoriesUsed)
			{
				if (ZENVINIAManager.Instance.checkedCategory == "open")
				{
					ZENVINIAManager.Instance.checkedCategory = ConfigurationManager.GetCategories()[0].categoryId;
				}
			}

			if (topscoresMode == TopscoresMode.Highscores)
			{
				//request a friends highscores for current category
				GetFriendsHighscoresRequest(ZENVINIAManager.Instance.checkedCategory);
			}
			else
			{
				GetFriendsRankingsRequest();
			}
		}

		// requests getting data

		public void GetGlobalHighscoresRequest(string category, int top, int? from = null)
		{
			Request retriesRequest = ZENVINIARequests.GetGlobalHighscores(new ZENVINIAGetHighscoresSuccesful(GetGlobalHighscoresSuccesful), category, top, from);
			retriesRequest.type = Request.Type.GetGlobalHighscores;

			// The loading window is shown from the RequestSent callback rather than in this
			// method.
			retriesRequest.RequestSent = () =>
			{
				ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Show("RetrievingGlobalHighscore", "RETRIEVING GLOBAL HIGHSCORES...");
			};
			Client.Instance.requestQueue.Add(retriesRequest);
		}

		public void GetGlobalRankingsRequest(int top, int? from = null, RankingType rankingType = RankingType.Overall)
		{
			// Overall keeps calcPeriod null; the other types pass day, week or month.
			string calcPeriod = null;
			if (rankingType == RankingType.Daily)
				calcPeriod = "day";
			else if (rankingType == RankingType.Weekly)
				calcPeriod = "week";
			else if (rankingType == RankingType.Monthly)
				calcPeriod = "month";

			Request retriesRequest = ZENVINIARequests.GetGlobalRankings(new ZENVINIAGetRankingsSuccesful(GetGlobalRankingsSuccesful), top, from, calcPeriod);
			retriesRequest.type = Request.Type.GetGlobalRankings;
			retriesRequest.RequestSent = () =>
			{
				ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Show("RetrievingGlobalRanking", "RETRIEVING GLOBAL RANKINGS...");
			};
			Client.Instance.requestQueue.Add(retriesRequest);
		}

		public void GetFriendsHighscoresRequest(string category, bool getFriendsHighscoresInBackground = false)
		{
			// The lambda captures the background flag so the success handler receives it along
			// with the results.
			Request retriesRequest = ZENVINIARequests.GetFriendsHighscores(new ZENVINIAGetFriendsHighscoresSuccesful((x, y) =>
				{
					GetFriendsHighscoresSuccesful(x, y, getFriendsHighscoresInBackground);
				}), category);

			// A background request gets no RequestSent callback, so no loading window is shown for
			// it.
			if (!getFriendsHighscoresInBackground)
				retriesRequest.RequestSent = () =>
				{
					ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Show("RetrievingFriendsHighscore",
						"RETRIEVING FRIENDS HIGHSCORES");
				};

			retriesRequest.type = Request.Type.GetFriendsHighscores;
			Client.Instance.requestQueue.Add(retriesRequest);
		}

		public void GetFriendsRankingsRequest()
		{
			Request retriesRequest = ZENVINIARequests.GetFriendsRankings(new ZENVINIAGetFriendsRankingsSuccesful(GetFriendsRankingSuccesful));
			retriesRequest.RequestSent = () =>
			{
				ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Show("RetrievingFriendsRanking", "RETRIEVING FRIENDS RANKINGS...");
			};
			retriesRequest.type = Request.Type.GetFriendsRankings;
			Client.Instance.requestQueue.Add(retriesRequest);
		}

		public void GetGlobalHighscoresSuccesful(Ranking[] rankingsArray, Ranking userRanking, int totalRecordsCount,
			int? timeToReset, int? week)
		{
			ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Hide();

			// The position is updated only when the user's own entry came back; otherwise the
			// previous value stays.
			if (userRanking != null)
				PlayerProfile.positionInRanking = userRanking.realRank;

			rankingWindowView.ShowRankings(rankingsArray);

			Debug.Log("ZENVINIA Manager: Get Global Highscores Successful!");
		}

		public void GetFriendsHighscoresSuccesful(Ranking[] rankingsArray, Ranking userRanking,
			bool getFriendsHighscoresInBackground)
		{
			if (userRanking != null)
				PlayerProfile.positionInRanking = userRanking.realRank;

			// The List constructor copies the array's elements into a new list stored on the
			// profile.
			PlayerProfile.currentFriendsHighscores = new List<Ranking>(rankingsArray);

			foreach (var rankling in PlayerProfile.currentFriendsHighscores)
			{
				var sprite = rankling.sprite;
			}

			Debug.Log("ZENVINIA Manager: Get Friends Highscores Successful!");

			// Hides the loading window even after a background request, which never showed it.
			ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Hide();

			rankingWindowView.ShowRankings(rankingsArray);
		}

		public void GetGlobalRankingsSuccesful(Ranking[] rankingsArray, Ranking userRanking, int? secondsToEnd)
		{
			Debug.Log("ZENVINIA Manager: Get Global RAnkings Successful!");

			ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Hide();

			if (userRanking != null)
				PlayerProfile.positionInRanking = userRanking.realRank;

			rankingWindowView.ShowRankings(rankingsArray);
		}

		public void GetFriendsRankingSuccesful(Ranking[] rankingsArray, Ranking userRanking)
		{
			ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Hide();

			if (userRanking != null)
				PlayerProfile.positionInRanking = userRanking.realRank;

			rankingWindowView.ShowRankings(rankingsArray);

		}
	}
}
