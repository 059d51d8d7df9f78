using UnityEngine;
using UnityEngine.UI;

namespace ZENVINIA
{
	/// <summary>
	/// ZENVINIA's texts: hands on to the game's translator (GarviZoTranslator).
	/// </summary>
	public static class Translator
	{
		public static void UseLanguage(SystemLanguage language)
		{
			GarviZoTranslator.Translator.UseLanguage(language.ToString());
		}

		/// <summary>
		/// The translation of key, or defaultText when the language has none.
		/// </summary>
		public static string GetText(string key, string defaultText)
		{
			if (string.IsNullOrEmpty(key))
				return defaultText;

			string text = GarviZoTranslator.Translator.Translate(key);

			return text == key ? defaultText : text;
		}

		/// <summary>
		/// Makes the text readable in its language: a text in a script beyond Latin gets the default font, scaled.
		/// </summary>
		public static void ValidateText(Text text, float defaultFontScale = 1, Font defaultFont = null)
		{
			if (defaultFont == null || text.font == defaultFont || !NeedsDefaultFont(text.text))
				return;

			text.font = defaultFont;
			text.fontSize = Mathf.RoundToInt(text.fontSize * defaultFontScale);
		}

		private static bool NeedsDefaultFont(string text)
		{
			if (text == null)
				return false;

			foreach (char c in text)
			{
				if (c > '\u024F')
					return true;
			}

			return false;
		}
	}
}
