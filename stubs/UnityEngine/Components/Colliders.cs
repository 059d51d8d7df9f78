// Stand-in for Unity's Collider and Collider2D family (headless player): stores what is set; nothing is simulated.
namespace UnityEngine
{
    public class Collider : Component
    {
        // Size in the object's own space, before scaling; BoxCollider answers its own.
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
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset = Vector2.zero;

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
    }
}
