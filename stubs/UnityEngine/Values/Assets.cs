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
    }

    public class Font : Object
    {
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        public TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public override string ToString() { return text; }
    }
}
