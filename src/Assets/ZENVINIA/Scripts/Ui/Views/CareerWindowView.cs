using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ZENVINIA
{
	/// <summary>
	/// View of the career (challenge) window: the ranking list, or the single-player challengers.
	/// </summary>
	public class CareerWindowView : WindowView
	{
		/// <summary>List of ChallengeRankingPanels.</summary>
		public ScrollableList carrerRankingsList;
		public GameObject rankingPanel;
		public GameObject singlePanel;
		public GameObject versusFrame;
		public GameObject error;
		public Text header;
		public GameObject loginPopup;
		public GameObject noFriendsPopup;
		public GameObject inviteFriendsPopup;
		public GameObject labels;

		public void ShowRankings(List<Ranking> rankings)
		{
			SetRankingState();

			carrerRankingsList.SetValue(rankings);
			carrerRankingsList.ScrollTo(rankings.FindIndex(x => x.id == ZENVINIARequests.playerID), true, false);

			loginPopup.SetActive(false);
			noFriendsPopup.SetActive(false);
			inviteFriendsPopup.SetActive(false);
			labels.SetActive(true);

			versusFrame.SetActive(ChallengeModeScreenControl.myRanking != null && ChallengeModeScreenControl.selectedOpponent != null
				&& ChallengeModeScreenControl.selectedOpponent != ChallengeModeScreenControl.myRanking);
		}

		public void ShowSingle()
		{
			SetSingleState();
		}

		public void SetSingleState()
		{
			rankingPanel.SetActive(false);
			singlePanel.SetActive(true);
		}

		public void SetRankingState()
		{
			singlePanel.SetActive(false);
			rankingPanel.SetActive(true);
		}

		public void DisplayError(bool enabled)
		{
			error.SetActive(enabled);
			if (enabled)
				labels.SetActive(false);
		}

		/// <summary>
		/// Shows when the ranking period resets.
		/// </summary>
		public void SetHeader(int secondsToReset)
		{
			if (secondsToReset >= 86400)
				header.text = Translator.GetText("ResetInXdays", "RESET IN X DAYS").Replace("X", ((int)Mathf.Floor(secondsToReset / 86400f)).ToString());
			else if (secondsToReset >= 3600)
				header.text = Translator.GetText("ResetInXhours", "RESET IN X HOURS").Replace("X", ((int)Mathf.Floor(secondsToReset / 3600f)).ToString());
			else
				header.text = Translator.GetText("ResetInXmins", "RESET IN X MINUTES").Replace("X", ((int)Mathf.Floor(secondsToReset / 60f)).ToString());
		}
	}
}
