// Stand-in for Unity's UI graphics (Graphic, Text, Image) (headless player): stores what is set; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public class Graphic : Behaviour
    {
        static Material s_DefaultGraphicMaterial;
        protected Material m_Material;
        public Color color = Color.white;
        public bool raycastTarget = true;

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
        public virtual Material materialForRendering { get { return material; } }
        public virtual Texture mainTexture { get { return Texture2D.whiteTexture; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public int depth { get { return -1; } }

        public virtual void SetAllDirty() { }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetNativeSize() { }
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
    }

    public class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle = FontStyle.Normal;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public bool alignByGeometry;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize = 10;
        public int resizeTextMaxSize = 40;
        public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;
        public VerticalWrapMode verticalOverflow = VerticalWrapMode.Truncate;
        public float lineSpacing = 1f;
        public bool supportRichText = true;

        public override Texture mainTexture { get { return font != null && font.material != null && font.material.mainTexture != null ? font.material.mainTexture : base.mainTexture; } }
        public float pixelsPerUnit { get { return 1f; } }

        // No glyphs are measured: a character is taken as half the font size wide, a line as the font size high.
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in Lines()) longest = Math.Max(longest, line.Length);
                return longest * fontSize * 0.5f;
            }
        }
        public float preferredHeight { get { return Lines().Length * fontSize * lineSpacing; } }
        public float minWidth { get { return 0f; } }
        public float minHeight { get { return 0f; } }

        string[] Lines() { return string.IsNullOrEmpty(text) ? new string[0] : text.Split('\n'); }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        Sprite m_OverrideSprite;
        float m_FillAmount = 1f;

        public Sprite sprite;
        public Type type = Type.Simple;
        public bool preserveAspect;
        public bool fillCenter = true;
        public FillMethod fillMethod = FillMethod.Radial360;
        public bool fillClockwise = true;
        public int fillOrigin;
        public float alphaHitTestMinimumThreshold;

        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public bool hasBorder { get { Sprite s = overrideSprite; return s != null && s.border.sqrMagnitude > 0f; } }

        public override Texture mainTexture
        {
            get
            {
                Sprite s = overrideSprite;
                if (s != null && s.texture != null) return s.texture;
                return m_Material != null && m_Material.mainTexture != null ? m_Material.mainTexture : Texture2D.whiteTexture;
            }
        }

        // Sizes the RectTransform to the sprite's pixel size, as Unity does.
        public override void SetNativeSize()
        {
            Sprite s = overrideSprite;
            RectTransform rt = rectTransform;
            if (s == null || rt is null) return;
            rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
        public override Texture mainTexture { get { return texture != null ? texture : Texture2D.whiteTexture; } }
    }
}
