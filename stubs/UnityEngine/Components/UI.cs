// Stand-in for Unity's UI graphics (Graphic, Text, Image) (headless player): stores what is set; nothing is drawn.

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        static Material s_DefaultGraphicMaterial;
        protected Material m_Material;
        public Color color = Color.white;

        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultGraphicMaterial == null) { s_DefaultGraphicMaterial = new Material(Shader.Find("UI/Default")); s_DefaultGraphicMaterial.name = "Default UI Material"; }
                return s_DefaultGraphicMaterial;
            }
        }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; } }
        public virtual Texture mainTexture { get { return Texture2D.whiteTexture; } }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        Sprite m_OverrideSprite;

        public Sprite sprite;

        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }

        public override Texture mainTexture
        {
            get
            {
                Sprite s = overrideSprite;
                if (s != null && s.texture != null) return s.texture;
                return m_Material != null && m_Material.mainTexture != null ? m_Material.mainTexture : Texture2D.whiteTexture;
            }
        }
    }
}
