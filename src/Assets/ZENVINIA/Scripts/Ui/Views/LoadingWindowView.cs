using UnityEngine;
using UnityEngine.UI;

namespace ZENVINIA
{
	public class LoadingWindowView : WindowView
	{
		public Text messageText;

		/// <summary>
		/// Shows the translation of key, or text when there is none.
		/// </summary>
		public void Show(string key, string text)
		{
			messageText.text = Translator.GetText(key, text);
		}
	}
}
