// Stand-in for Unity's Material and Shader (headless player): stores what is set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public Shader() { }

        // Any name is a shader; the same name gives the same Shader.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (found)
            {
                Shader s;
                if (!found.TryGetValue(name, out s) || s == null) { s = new Shader(); s.name = name; found[name] = s; }
                return s;
            }
        }
    }

    public class Material : Object
    {
        Shader m_Shader;
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_TexScales = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_TexOffsets = new Dictionary<string, Vector2>();
        HashSet<string> m_Keywords = new HashSet<string>();
        int m_RenderQueue = -1;
        int m_Owner;    // instance that owns the dictionaries; a memberwise copy (Instantiate) copies them before its first write

        void Own()
        {
            if (m_Owner != m_InstanceID) CopyPropertiesFromMaterial(this);
        }

        public Material(Shader shader) { m_Owner = m_InstanceID; m_Shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); m_Shader = source.m_Shader; m_RenderQueue = source.m_RenderQueue; }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetColor(string name, Color value) { Own(); m_Colors[name] = value; }
        public Color GetColor(string name) { Color c; return m_Colors.TryGetValue(name, out c) ? c : (name == "_Color" ? Color.white : Color.clear); }
        public void SetTexture(string name, Texture value) { Own(); m_Textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }
        public void SetTextureScale(string name, Vector2 value) { Own(); m_TexScales[name] = value; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return m_TexScales.TryGetValue(name, out v) ? v : Vector2.one; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Colors = new Dictionary<string, Color>(mat.m_Colors);
            m_Floats = new Dictionary<string, float>(mat.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(mat.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
            m_TexScales = new Dictionary<string, Vector2>(mat.m_TexScales);
            m_TexOffsets = new Dictionary<string, Vector2>(mat.m_TexOffsets);
            m_Keywords = new HashSet<string>(mat.m_Keywords);
            m_Owner = m_InstanceID;
        }
    }
}
