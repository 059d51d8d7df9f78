// Stand-in for Unity's Texture and Texture2D (headless player): stores what is set; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
        public int anisoLevel = 1;
        public float mipMapBias;
        public Vector2 texelSize { get { return new Vector2(m_Width > 0 ? 1f / m_Width : 0f, m_Height > 0 ? 1f / m_Height : 0f); } }
    }

    public class Texture2D : Texture
    {
        byte[] m_Bytes;
        Color[] m_Pixels;
        public TextureFormat format = TextureFormat.RGBA32;
        public int mipmapCount = 1;

        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { m_Width = width; m_Height = height; this.format = format; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height, format, mipChain) { }

        static Texture2D s_White, s_Black;
        public static Texture2D whiteTexture { get { if (s_White == null) { s_White = new Texture2D(4, 4); s_White.name = "UnityWhite"; s_White.Fill(Color.white); } return s_White; } }
        public static Texture2D blackTexture { get { if (s_Black == null) { s_Black = new Texture2D(4, 4); s_Black.name = "UnityBlack"; s_Black.Fill(Color.black); } return s_Black; } }

        void Fill(Color c) { m_Pixels = new Color[Math.Max(0, m_Width * m_Height)]; for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = c; }

        // Keeps the bytes; reads the size from a PNG or JPEG header when it can.
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            m_Bytes = (byte[])data.Clone();
            m_Pixels = null;
            int w, h;
            if (TryReadSize(data, out w, out h)) { m_Width = w; m_Height = h; }
            else { m_Width = 8; m_Height = 8; }
            return true;
        }
        public void LoadRawTextureData(byte[] data) { m_Bytes = data == null ? null : (byte[])data.Clone(); }
        public byte[] GetRawTextureData() { return m_Bytes != null ? (byte[])m_Bytes.Clone() : new byte[Math.Max(0, m_Width * m_Height * 4)]; }

        public byte[] EncodeToPNG() { return m_Bytes != null ? (byte[])m_Bytes.Clone() : new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }; }
        public byte[] EncodeToJPG() { return m_Bytes != null ? (byte[])m_Bytes.Clone() : new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }; }
        public byte[] EncodeToJPG(int quality) { return EncodeToJPG(); }

        int m_Owner;    // instance that owns m_Pixels; a memberwise copy (Instantiate) copies them before its first write

        Color[] Pixels()
        {
            if (m_Owner != m_InstanceID) { if (m_Pixels != null) m_Pixels = (Color[])m_Pixels.Clone(); m_Owner = m_InstanceID; }
            if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) { Color[] old = m_Pixels; Fill(Color.white); if (old != null) Array.Copy(old, m_Pixels, Math.Min(old.Length, m_Pixels.Length)); }
            return m_Pixels;
        }
        public Color GetPixel(int x, int y)
        {
            if (m_Width <= 0 || m_Height <= 0) return Color.clear;
            x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1);
            return Pixels()[y * m_Width + x];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            Pixels()[y * m_Width + x] = color;
        }
        public Color[] GetPixels() { return (Color[])Pixels().Clone(); }
        public void SetPixels(Color[] colors)
        {
            Color[] p = Pixels();
            if (colors != null) Array.Copy(colors, p, Math.Min(colors.Length, p.Length));
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = null; return true; }
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }

        static bool TryReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte m = d[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + ((d[i + 2] << 8) | d[i + 3]);
                }
            }
            return false;
        }
    }
}
