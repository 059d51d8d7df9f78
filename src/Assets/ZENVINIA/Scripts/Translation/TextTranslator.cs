using UnityEngine;
using UnityEngine.UI;

namespace ZENVINIA
{
	/// <summary>
	/// Translates the UI Text on its object.
	/// </summary>
	public class TextTranslator : MonoBehaviour
	{
		public string key;

		/// <summary>
		/// Shows the translation of key with placeholder replaced by value.
		/// </summary>
		public void SetKey(string key, string value, string placeholder)
		{
			this.key = key;

			GetComponent<Text>().text = Translator.GetText(key, key).Replace(placeholder, value);
		}
	}
}
