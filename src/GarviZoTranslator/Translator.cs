using System.Collections.Generic;
using UnityEngine;

namespace GarviZoTranslator
{
    // The game's texts in the chosen language. A language table is the text asset Languages/<Language>
    // (src/Resources/Languages/<Language>.txt): one "key=value" a line, "#" starts a comment line,
    // "\n" in a value is a line break. A key missing from the table shows as itself.
    public static class Translator
    {
        public const string DefaultLanguage = "English";

        private static Dictionary<string, string> texts;
        private static readonly List<TextTranslator> liveTranslators = new List<TextTranslator>();

        public static string usedLanguage { get; private set; }

        // Switches to the language (the default one when it has no table) and refreshes every live TextTranslator.
        public static void UseLanguage(string language)
        {
            TextAsset table = Resources.Load<TextAsset>("Languages/" + language);
            if (table == null)
            {
                MyDebug.LogWarning("Translator: no table for language " + language + ", using " + DefaultLanguage);
                language = DefaultLanguage;
                table = Resources.Load<TextAsset>("Languages/" + language);
            }

            texts = Parse(table != null ? table.text : string.Empty);
            usedLanguage = language;

            liveTranslators.RemoveAll(t => t == null);
            foreach (TextTranslator translator in liveTranslators.ToArray())
                translator.Refresh();
        }

        public static string Translate(string key)
        {
            if (texts == null)
                UseLanguage(DefaultLanguage);

            string text;
            if (!string.IsNullOrEmpty(key) && texts.TryGetValue(key, out text))
                return text;
            return key;
        }

        internal static void Register(TextTranslator translator)
        {
            if (!liveTranslators.Contains(translator))
                liveTranslators.Add(translator);
        }

        internal static void Unregister(TextTranslator translator)
        {
            liveTranslators.Remove(translator);
        }

        private static Dictionary<string, string> Parse(string content)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string rawLine in content.Split('\n'))
            {
                string line = rawLine.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    continue;
                int separator = line.IndexOf('=');
                if (separator <= 0)
                    continue;
                string key = line.Substring(0, separator).Trim();
                string value = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
                result[key] = value;
            }
            return result;
        }
    }
}
