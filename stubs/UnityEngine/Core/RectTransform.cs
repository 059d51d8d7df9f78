// Stand-in for Unity's RectTransform (headless player): a Transform with a size; anchored position is the local position.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector3 anchoredPosition3D { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
    }
}
