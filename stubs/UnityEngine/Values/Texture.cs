// Stand-in for Unity's Texture and Texture2D (headless player): nothing is drawn, so a texture holds no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { }

        static Texture2D s_White;
        public static Texture2D whiteTexture { get { if (s_White == null) s_White = new Texture2D { name = "UnityWhite" }; return s_White; } }

        // An image file's bytes: nothing shows them, so only whether there were any is answered.
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
    }
}
