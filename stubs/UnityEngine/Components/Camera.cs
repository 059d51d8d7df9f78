// Stand-in for Unity's Camera (headless player): stores what is set; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic;
        public Color backgroundColor = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0f);
        public float fieldOfView = 60f;
        public int cullingMask = -1;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        float m_Aspect = -1f;

        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { m_Aspect = value; }
        }

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z)
        {
            return orthographic ? orthographicSize : Math.Abs(z) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        // The camera looks down its forward axis; rotation and position are applied.
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z), w = h * aspect;
            Vector3 local = new Vector3((p.x - 0.5f) * 2f * w, (p.y - 0.5f) * 2f * h, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float h = HalfHeight(local.z), w = h * aspect;
            if (h == 0f || w == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (2f * w) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
        }
    }
}
