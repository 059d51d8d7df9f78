// Stand-in for Unity's immediate-mode GUI (headless player): stores what is set; nothing is drawn. A button
// keeps its label, and answers true in the pass after the player clicked that label.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        // The labels of the buttons drawn in the last OnGUI pass, and the one the player clicked (Headless.Player.ClickGUI).
        internal static readonly List<string> s_Drawn = new List<string>();
        internal static string s_Clicked;

        public static bool Button(Rect position, string text) { s_Drawn.Add(text); return text == s_Clicked; }
    }
}
