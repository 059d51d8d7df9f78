// Stand-in for Unity's immediate-mode GUI (headless player): stores what is set; nothing is drawn.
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

        // Nothing is drawn, so nothing is ever clicked.
        public static bool Button(Rect position, string text) { return false; }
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
