using UnityEngine;
using UnityEngine.UI;

namespace ZENVINIA
{
	/// <summary>
	/// Row of a challenge ranking: rank, name and score of one player.
	/// </summary>
	public class ChallengeRankingPanel : IScrollableElement
	{
		public Text rankText;
		public Text nameText;
		public Text scoreText;
		public Text timeText;
		public Image pictureImage;
		/// <summary>Shown on the player's own row.</summary>
		public GameObject playerFrame;
		/// <summary>Shown on the row of the opponent to beat.</summary>
		public GameObject opponentFrame;
		/// <summary>True for the rows of the regular list (not the animated bar, not a popup).</summary>
		public bool isRegularUserRankingPanel = true;

		public override void DisplayValue(object value)
		{
			DisplayValue(value, true);
		}

		/// <summary>
		/// Shows a Ranking; with markPlayers the player's row and the opponent's row get their frames.
		/// </summary>
		public void DisplayValue(object value, bool markPlayers)
		{
			if (value == null)
			{
				gameObject.SetActive(false);
				return;
			}

			gameObject.SetActive(true);

			Ranking ranking = (Ranking)value;

			rankText.text = ranking.rank;
			nameText.text = string.IsNullOrEmpty(ranking.nickname) ? "Guest" : ranking.nickname;
			scoreText.text = ranking.scoreText;
			Translator.ValidateText(nameText);

			pictureImage.sprite = ranking.sprite;

			playerFrame.SetActive(markPlayers && ranking.id == ZENVINIARequests.playerID);
			opponentFrame.SetActive(markPlayers && ChallengeModeScreenControl.selectedOpponent != null
				&& ChallengeModeScreenControl.selectedOpponent != ChallengeModeScreenControl.myRanking
				&& ranking.id == ChallengeModeScreenControl.selectedOpponent.id);
		}

		public void RefreshTime(string time)
		{
			timeText.text = time;
		}
	}
}
