using UnityEngine;
using System.Collections.Generic;

namespace ZENVINIA
{
	/// <summary>
	/// The player's avatars (AvatarPanels in a list); the avatar shown at the top is the selected one.
	/// </summary>
	public class AvatarSubview : MonoBehaviour
	{
		public ScrollableList avatarsList;

		private List<Avatar> avatars = new List<Avatar>();

		public void Show(List<Avatar> avatars, Avatar selectedAvatar)
		{
			this.avatars = avatars;

			int selectedIndex = selectedAvatar == null ? -1 : avatars.FindIndex(x => x.avatarId == selectedAvatar.avatarId);
			if (selectedIndex < 0)
				selectedIndex = Mathf.Max(0, avatars.FindIndex(x => x.isAvailable));

			avatarsList.SetValue(avatars);
			avatarsList.ScrollTo(selectedIndex, true);
		}

		public Avatar GetSelectedAvatar()
		{
			int index = avatarsList.GetEntryIndexAtPosition(0);

			return index < avatars.Count ? avatars[index] : null;
		}

		public bool IsSelectedAvatarOwned()
		{
			Avatar avatar = GetSelectedAvatar();

			return avatar != null && avatar.isAvailable;
		}

		public void RefreshAvatars()
		{
			foreach (var element in avatarsList.elements)
			{
				((AvatarPanel)element).RefreshElement();
			}
		}
	}
}
