// Stand-in for Unity's Material and Shader (headless player): stores what is set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public int maximumLOD = -1;
        public bool isSupported { get { return true; } }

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

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                int id;
                if (!ids.TryGetValue(name, out id)) { id = ids.Count + 1; ids[name] = id; }
                return id;
            }
        }

        internal static string IDToName(int id)
        {
            lock (ids) { foreach (KeyValuePair<string, int> p in ids) if (p.Value == id) return p.Key; }
            return "";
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
        public Material(string contents) { m_Owner = m_InstanceID; name = ""; m_Shader = Shader.Find("Standard"); }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; } set { m_RenderQueue = value; } }
        public string[] shaderKeywords { get { return new List<string>(m_Keywords).ToArray(); } set { Own(); m_Keywords = new HashSet<string>(value ?? new string[0]); } }
        public int passCount { get { return 1; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public void SetColor(string name, Color value) { Own(); m_Colors[name] = value; }
        public Color GetColor(string name) { Color c; return m_Colors.TryGetValue(name, out c) ? c : (name == "_Color" ? Color.white : Color.clear); }
        public void SetFloat(string name, float value) { Own(); m_Floats[name] = value; }
        public float GetFloat(string name) { float f; return m_Floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetInt(string name, int value) { Own(); m_Floats[name] = value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetVector(string name, Vector4 value) { Own(); m_Vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return m_Vectors.TryGetValue(name, out v) ? v : Vector4.zero; }
        public void SetTexture(string name, Texture value) { Own(); m_Textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }
        public void SetTextureScale(string name, Vector2 value) { Own(); m_TexScales[name] = value; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return m_TexScales.TryGetValue(name, out v) ? v : Vector2.one; }
        public void SetTextureOffset(string name, Vector2 value) { Own(); m_TexOffsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return m_TexOffsets.TryGetValue(name, out v) ? v : Vector2.zero; }

        public void SetColor(int id, Color value) { SetColor(Shader.IDToName(id), value); }
        public Color GetColor(int id) { return GetColor(Shader.IDToName(id)); }
        public void SetFloat(int id, float value) { SetFloat(Shader.IDToName(id), value); }
        public float GetFloat(int id) { return GetFloat(Shader.IDToName(id)); }
        public void SetTexture(int id, Texture value) { SetTexture(Shader.IDToName(id), value); }
        public Texture GetTexture(int id) { return GetTexture(Shader.IDToName(id)); }

        // A property exists once it was set; "_Color" and "_MainTex" exist on every stand-in shader.
        public bool HasProperty(string name)
        {
            return name == "_Color" || name == "_MainTex" || m_Colors.ContainsKey(name) || m_Floats.ContainsKey(name)
                || m_Vectors.ContainsKey(name) || m_Textures.ContainsKey(name);
        }
        public bool HasProperty(int id) { return HasProperty(Shader.IDToName(id)); }

        public void EnableKeyword(string keyword) { Own(); m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { Own(); m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }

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
