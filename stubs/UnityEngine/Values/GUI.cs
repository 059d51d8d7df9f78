// Stand-in for Unity's immediate-mode GUI (headless player): stores what is set; nothing is drawn. A button
// keeps its label, and answers true in the pass after the player clicked that label.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static Color contentColor = Color.white;
        public static bool enabled = true;
        public static int depth;
        public static bool changed;

        // The labels of the buttons drawn in the last OnGUI pass, and the one the player clicked (Headless.Player.ClickGUI).
        internal static readonly List<string> s_Drawn = new List<string>();
        internal static string s_Clicked;

        public static bool Button(Rect position, string text) { s_Drawn.Add(text); return text == s_Clicked; }
        public static bool Button(Rect position, Texture image) { return false; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, Texture image) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static bool Toggle(Rect position, bool value, string text) { return value; }
        public static string TextField(Rect position, string text) { return text; }
    }
}
