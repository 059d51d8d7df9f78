using UnityEngine;
using UnityEngine.UI;

namespace ZENVINIA
{
	public class RewardWindowView : WindowView
	{
		public Text text;
		public Text amountText;

		public void Show(Reward reward)
		{
			text.text = "You won reward for\n" + (reward.name == "challenge" ? "Global" : "Country") + " Weekly Ranking!\nRank " + reward.rank;
			amountText.text = reward.amount.ToString();
		}
	}
}
