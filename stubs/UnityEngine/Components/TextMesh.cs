// Stand-in for Unity's TextMesh (headless player): stores what is set; nothing is drawn.
namespace UnityEngine
{
    // Unity adds a MeshRenderer beside a TextMesh (the game reads TextMesh.GetComponent<Renderer>().material).
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize;
        public FontStyle fontStyle = FontStyle.Normal;
        public float characterSize = 1f;
        public float lineSpacing = 1f;
        public float tabSize = 4f;
        public float offsetZ;
        public bool richText = true;
        public TextAnchor anchor = TextAnchor.UpperLeft;
        public TextAlignment alignment = TextAlignment.Left;
    }
}
