// Stand-in for Unity's AudioClip, Font and TextAsset (headless player): stores what is set; nothing is drawn or played.
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float m_Length;
        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; m_Length = length; }

        public float length { get { return m_Length; } }
        public int frequency { get { return 44100; } }
        public int channels { get { return 2; } }
        public int samples { get { return (int)(m_Length * 44100f); } }
        public bool LoadAudioData() { return true; }
    }

    public class Font : Object
    {
        public Material material;
        public string[] fontNames = new string[0];
        public bool dynamic = true;
        public int fontSize = 16;

        public Font() { }
        public Font(string name) { this.name = name; }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size)
        {
            Font f = new Font(fontname); f.fontNames = new[] { fontname }; f.fontSize = size; return f;
        }
        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size)
        {
            Font f = new Font(fontnames != null && fontnames.Length > 0 ? fontnames[0] : ""); f.fontNames = fontnames ?? new string[0]; f.fontSize = size; return f;
        }
        public static string[] GetOSInstalledFontNames() { return new[] { "Arial" }; }
        public bool HasCharacter(char c) { return true; }
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        public TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }
}
