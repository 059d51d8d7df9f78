using UnityEngine;
using UnityEngine.UI;

namespace ZENVINIA
{
	/// <summary>
	/// Popup telling a player who is not logged in to Facebook what logging in gives, shown every few results.
	/// </summary>
	public class FBPromptPopup : MonoBehaviour
	{
		/// <summary>Every how many results the popup is shown.</summary>
		public int promptInterval = 3;
		public Text messageText;

		private int counter;

		public void OpenPopup(bool open)
		{
			gameObject.SetActive(open);

			if (open)
				messageText.text = Translator.GetText("FacebookPrompt", "Log in with Facebook to challenge your friends!");
		}

		/// <summary>
		/// Counts a result; true when the interval is reached (the popup is then opened when asked).
		/// </summary>
		public bool IncrementCounter(bool openWhenReached)
		{
			if (ZENVINIAHandler.IsLoggedInToFB())
				return false;

			counter++;

			if (counter < promptInterval)
				return false;

			counter = 0;

			if (openWhenReached)
				OpenPopup(true);

			return true;
		}

		public void LoginButton()
		{
			OpenPopup(false);
			ZENVINIAHandler.LoginToFB();
		}

		public void CloseButton()
		{
			OpenPopup(false);
		}
	}
}
