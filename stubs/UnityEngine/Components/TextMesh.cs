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
        public float characterSize = 1f;
    }
}
