using UnityEngine;

namespace ZENVINIA
{
	/// <summary>
	/// The ZENVINIA screen behind the windows: its background, the start-new-battle button and the Facebook prompt.
	/// </summary>
	public class ZENVINIAScreen : MonoBehaviour
	{
		public GameObject background;
		public GameObject startNewBattleButton;
		public FBPromptPopup fbPromptPopup;

		public void ShowStartNewBattleButton(bool show)
		{
			startNewBattleButton.SetActive(show);
		}

		public void DisplayScreen(bool display = false)
		{
			background.SetActive(display);
		}
	}
}
