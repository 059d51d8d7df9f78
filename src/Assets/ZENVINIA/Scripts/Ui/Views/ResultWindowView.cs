using UnityEngine;
using UnityEngine.UI;

namespace ZENVINIA
{
	public class ResultWindowView : WindowView
	{
		public Text playerNameText;
		public Text playerResultText;
		public Text opponentNameText;
		public Text opponentResultText;
		public Text winnerText;
		public Image playerImage;
		public Image opponentImage;

		public void Show(Result result)
		{
			playerNameText.text = result.playerName;
			playerResultText.text = result.playerResult;
			opponentNameText.text = result.opponentName;
			opponentResultText.text = result.opponentResult;

			if (result.playerSprite != null)
				playerImage.sprite = result.playerSprite;

			if (result.opponentSprite != null)
				opponentImage.sprite = result.opponentSprite;

			switch (result.roundWinner)
			{
				case Result.Winner.Player:
					winnerText.text = Translator.GetText("YouWon", "YOU WON!");
					break;
				case Result.Winner.Opponent:
					winnerText.text = Translator.GetText("YouLost", "YOU LOST!");
					break;
				case Result.Winner.Draw:
					winnerText.text = Translator.GetText("Draw", "DRAW!");
					break;
				case Result.Winner.Error:
					winnerText.text = Translator.GetText("Error", "ERROR");
					break;
				default:
					winnerText.text = Translator.GetText("WaitingForOpponent", "WAITING FOR OPPONENT...");
					break;
			}
		}
	}
}
