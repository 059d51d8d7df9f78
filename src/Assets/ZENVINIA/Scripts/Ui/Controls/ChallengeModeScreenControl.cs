using UnityEngine;
using System.Collections.Generic;

namespace ZENVINIA
{
	/// <summary>
	/// Fetches the challenge rankings (Global, Country or Friends) and shows them in the career window.
	/// The opponent to beat is the player just above the player in the ranking.
	/// </summary>
	public class ChallengeModeScreenControl : MonoBehaviour
	{
		public ScrollableList list;
		public bool isHidden = true;

		public static Ranking myRanking;
		public static Ranking selectedOpponent;
		public static int myIndex;

		private ChallengeRankingType rankingType = ChallengeRankingType.Highscore;
		private ChallengeRankingFilter rankingFilter = ChallengeRankingFilter.Global;
		private string category;
		private bool shouldRefresh = true;
		private List<Ranking> rankings = new List<Ranking>();
		private int? secondsToReset;

		private CareerWindowControl careerWindowControl
		{
			get { return ZENVINIASingleton<ScreenControl>.Instance.careerWindowControl; }
		}

		/// <summary>
		/// Shows the challenges of the ranking type in category; fetches them again when asked or when they changed.
		/// </summary>
		public void Show(ChallengeRankingType type, string category)
		{
			isHidden = false;

			if (type != rankingType || category != this.category)
				shouldRefresh = true;

			rankingType = type;
			this.category = category;

			if (shouldRefresh)
				Refresh();
			else
				ShowRankings();
		}

		public void Hide()
		{
			isHidden = true;
		}

		public void RefreshButton()
		{
			SetRefreshFlags();
			Refresh();
		}

		public void LoginToFB()
		{
			SetRefreshFlags();
			ZENVINIAHandler.LoginToFB();
		}

		public void InviteFriends()
		{
			Client.Instance.fbHandler.InviteOnFacebook();
		}

		public void SetRefreshFlags()
		{
			shouldRefresh = true;
		}

		/// <summary>
		/// The ranking period ended: forget the old ranking and fetch the new one.
		/// </summary>
		public void ResetAndRefresh()
		{
			rankings = new List<Ranking>();
			myRanking = null;
			selectedOpponent = null;
			myIndex = 0;
			SetRefreshFlags();

			if (!isHidden)
				Refresh();
		}

		private void ChangeRanking(ChallengeRankingFilter filter)
		{
			rankingFilter = filter;
			Refresh();
		}

		private void Refresh()
		{
			if (rankingFilter == ChallengeRankingFilter.Friends && !ZENVINIAHandler.IsLoggedInToFB())
			{
				rankings = new List<Ranking>();
				ShowRankings();
				careerWindowControl.ShowLoginPopup();
				return;
			}

			Request request;
			if (rankingFilter == ChallengeRankingFilter.Friends)
				request = ZENVINIARequests.GetFriendsChallenges(GetChallengesSuccessful, category);
			else
				request = ZENVINIARequests.GetChallenges(GetChallengesSuccessful, null, null, rankingFilter == ChallengeRankingFilter.Country, category);

			request.RequestSent = () =>
			{
				if (!isHidden)
					ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Show("RetrievingChallenges", "RETRIEVING CHALLENGES...");
			};
			Client.Instance.requestQueue.Add(request);
		}

		private void GetChallengesSuccessful(Ranking[] rankingsArray, Ranking userRanking, int total, int? timeToReset, int? week)
		{
			ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Hide();

			rankings = rankingsArray == null ? new List<Ranking>() : new List<Ranking>(rankingsArray);
			secondsToReset = timeToReset;
			shouldRefresh = false;

			myIndex = rankings.FindIndex(x => x.id == ZENVINIARequests.playerID);
			myRanking = myIndex >= 0 ? rankings[myIndex] : userRanking;

			if (myIndex > 0)
				selectedOpponent = rankings[myIndex - 1];
			else if (myIndex == 0)
				selectedOpponent = myRanking;
			else
				selectedOpponent = rankings.Count > 0 ? rankings[rankings.Count - 1] : null;

			if (myRanking != null)
				PlayerProfile.positionInRanking = myRanking.realRank;

			Debug.Log("ZENVINIA: challenges received: " + rankings.Count + ", my index: " + myIndex);

			if (isHidden)
				return;

			ShowRankings();

			if (rankingFilter == ChallengeRankingFilter.Friends && !rankings.Exists(x => x.id != ZENVINIARequests.playerID))
				careerWindowControl.ShowNoFriendsPopup();
		}

		private void ShowRankings()
		{
			careerWindowControl.Show(rankings, ChangeRanking, rankingType);

			if (!careerWindowControl.isRegistered)
				return;

			careerWindowControl.DisplayError(false);

			if (secondsToReset.HasValue)
				careerWindowControl.careerWindowView.SetHeader(secondsToReset.Value);
		}

		public void DisplayError()
		{
			ZENVINIASingleton<ScreenControl>.Instance.loadingWindowControl.Hide();

			if (!isHidden && careerWindowControl.isRegistered)
				careerWindowControl.DisplayError(true);
		}
	}
}
