// Stand-in for Unity's Behaviour (headless player): a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled == value) return; m_Enabled = value; Headless.Engine.EnabledChanged(this); }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && !(m_GameObject is null) && m_GameObject.activeInHierarchy; } }
    }
}
