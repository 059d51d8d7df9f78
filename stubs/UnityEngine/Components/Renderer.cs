// Stand-in for Unity's Renderer family (headless player): stores what is set; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        bool m_Instanced;                       // material[0] already instanced for this renderer
        Vector3 m_BoundsSize = Vector3.one;
        Vector3 m_BoundsOffset = Vector3.zero;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_Instanced = false; }
        }

        // Unity: the first access clones the shared material for this renderer; later accesses return that clone.
        public Material material
        {
            get
            {
                if (!m_Instanced)
                {
                    Material own = Instance(sharedMaterial);
                    if (m_Materials.Length == 0) m_Materials = new Material[1];
                    m_Materials[0] = own;
                    m_Instanced = true;
                }
                return m_Materials[0];
            }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_Instanced = true; }
        }

        static Material Instance(Material shared)
        {
            Material own = shared != null ? new Material(shared) : new Material(Shader.Find("Standard"));
            own.name = (shared != null ? shared.name : "Default-Material") + " (Instance)";
            return own;
        }

        // World-space box around the object: a stored size (default 1x1x1) scaled by the transform, at its position.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position + m_BoundsOffset, Vector3.Scale(m_BoundsSize, Abs(transform.lossyScale))); }
            set
            {
                Vector3 s = Abs(transform.lossyScale);
                m_BoundsSize = new Vector3(Div(value.size.x, s.x), Div(value.size.y, s.y), Div(value.size.z, s.z));
                m_BoundsOffset = value.center - transform.position;
            }
        }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        internal override void OnAfterClone()
        {
            m_Materials = (Material[])m_Materials.Clone();
            m_Instanced = false;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(b.center, s), Vector3.Scale(b.size, Abs(s)));
            }
            set { base.bounds = value; }
        }
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> m_Positions = new List<Vector3>();
        public bool useWorldSpace = true;
        public float startWidth = 1f;
        public float endWidth = 1f;

        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                if (value < 0) value = 0;
                while (m_Positions.Count > value) m_Positions.RemoveAt(m_Positions.Count - 1);
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
            }
        }

        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Count) throw new ArgumentOutOfRangeException("index");
            m_Positions[index] = position;
        }

        // The box around the line's points (in world space), widened by the line's width.
        public override Bounds bounds
        {
            get
            {
                if (m_Positions.Count == 0) return new Bounds(transform.position, Vector3.zero);
                Bounds b = new Bounds(World(m_Positions[0]), Vector3.zero);
                for (int i = 1; i < m_Positions.Count; i++) b.Encapsulate(World(m_Positions[i]));
                float w = Math.Max(startWidth, endWidth);
                b.Expand(new Vector3(w, w, 0f));
                return b;
            }
            set { base.bounds = value; }
        }

        Vector3 World(Vector3 p)
        {
            if (useWorldSpace) return p;
            return transform.TransformPoint(p);
        }

        internal override void OnAfterClone()
        {
            base.OnAfterClone();
            m_Positions = new List<Vector3>(m_Positions);
        }
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }
}
