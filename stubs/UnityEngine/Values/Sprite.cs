// Stand-in for Unity's Sprite (headless player): stores what is set; nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        Vector2 m_Pivot;          // in pixels, as Unity's Sprite.pivot
        float m_PixelsPerUnit = 100f;

        public Sprite() { }

        public Texture2D texture { get { return m_Texture; } }

        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
                Vector3 center = new Vector3((m_Rect.width / 2f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height / 2f - m_Pivot.y) / m_PixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }
    }
}
