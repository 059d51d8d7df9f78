// Stand-in for Unity's Collider and Collider2D family (headless player): stores what is set; nothing is simulated.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;
        public Material sharedMaterial;

        // Size in the object's own space, before scaling; BoxCollider and SphereCollider answer their own.
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 c = transform.position + transform.rotation * Vector3.Scale(LocalCenter, s);
                return new Bounds(c, Vector3.Scale(LocalSize, Renderer.Abs(s)));
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, radius * 2f, radius * 2f); } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset = Vector2.zero;
        public bool usedByEffector;

        internal virtual Vector2 LocalSize { get { return Vector2.one; } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 c = transform.position + transform.rotation * Vector3.Scale(offset, s);
                Vector2 size = LocalSize;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(size.x * System.Math.Abs(s.x), size.y * System.Math.Abs(s.y), 0f));
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 LocalSize { get { return size; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 LocalSize { get { return new Vector2(radius * 2f, radius * 2f); } }
    }
}
