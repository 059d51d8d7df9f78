using UnityEngine;

namespace ZENVINIA
{
	/// <summary>
	/// Category and avatar choice: the avatar prompt and the start of a challenge with the chosen avatar.
	/// </summary>
	public class CategoryView : MonoBehaviour
	{
		public AvatarPromptPopup avatarPromptPopup;

		public void RefreshAvatarList()
		{
			ZENVINIASingleton<ScreenControl>.Instance.chooseAvatarWindowControl.GetComponent<ChooseAvatarWindowView>().playerAvatarSubview.RefreshAvatars();
		}

		/// <summary>
		/// Plays the challenge with avatar, or with the selected avatar for null.
		/// </summary>
		public void PlayChallengeWithAvatar(Avatar avatar)
		{
			ZENVINIASingleton<ScreenControl>.Instance.chooseAvatarWindowControl.PlayChallengeWithAvatar(avatar);
		}
	}
}
