using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ZENVINIA
{
	public class ChooseAvatarWindowView : WindowView
	{
		public AvatarSubview playerAvatarSubview;

		public Text categoryText;
		public GameObject opponentPanel;
		public Text opponentNameText;
		public Image opponentImage;

		public void Show(List<Avatar> avatars, Category category, Avatar avatar, bool isChallenged, string opponentName, Sprite opponentPicture)
		{
			categoryText.text = category != null ? category.categoryName : string.Empty;

			opponentPanel.SetActive(isChallenged);
			if (isChallenged)
			{
				opponentNameText.text = opponentName;
				if (opponentPicture != null)
					opponentImage.sprite = opponentPicture;
			}

			playerAvatarSubview.Show(avatars, avatar);
		}
	}
}
