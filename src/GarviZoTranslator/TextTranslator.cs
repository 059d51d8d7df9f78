using UnityEngine;

namespace GarviZoTranslator
{
    // Shows the translation of its key on the TextMesh (or UI Text) beside it; {0}, {1}, .. in the translation
    // are filled from textToInsert. Refreshed on Awake, on Refresh and whenever the language changes.
    public class TextTranslator : MonoBehaviour
    {
        public enum WrapMode
        {
            WrapAllowed,
            WrapNotAllowed
        }

        public string key;
        public string[] textToInsert = new string[0];
        public WrapMode wrapMode = WrapMode.WrapAllowed;

        // Keys that are English words themselves (e.g. "Draw") need no lookup in English when false.
        public bool IsRefreshForEnglish = true;

        private void Awake()
        {
            Translator.Register(this);
            Refresh();
        }

        private void OnDestroy()
        {
            Translator.Unregister(this);
        }

        public void Refresh()
        {
            if (string.IsNullOrEmpty(key))
                return;

            string text = (!IsRefreshForEnglish && Translator.usedLanguage == Translator.DefaultLanguage) ? key : Translator.Translate(key);
            for (int i = 0; i < textToInsert.Length; i++)
                text = text.Replace("{" + i + "}", textToInsert[i]);
            if (wrapMode == WrapMode.WrapNotAllowed)
                text = text.Replace("\n", " ");

            TextMesh textMesh = GetComponent<TextMesh>();
            if (textMesh != null)
            {
                textMesh.text = text;
                return;
            }
            UnityEngine.UI.Text uiText = GetComponent<UnityEngine.UI.Text>();
            if (uiText != null)
                uiText.text = text;
        }

        public void Refresh(string newKey)
        {
            key = newKey;
            Refresh();
        }

        public void SetKey(string newKey)
        {
            Refresh(newKey);
        }
    }
}
