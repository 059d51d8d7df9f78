// Stand-in for Unity's GameObject (headless player): name, layer, tag, activation, components and messages.
using System;
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;
        internal bool m_IsPrefab;   // a template outside the scene: never active, never updated
        string m_Tag = "Untagged";

        public GameObject(string name) : this(name, typeof(Transform)) { }
        internal GameObject(string name, Type transformType)
        {
            m_Name = name ?? "";
            m_Transform = (Transform)Activator.CreateInstance(transformType, true);
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Objects.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return ActiveInTree && !m_Destroyed && !m_Transform.root.gameObject.m_IsPrefab; } }
        internal bool ActiveInTree { get { return m_ActiveSelf && (m_Transform.m_Parent is null || m_Transform.m_Parent.m_GameObject.ActiveInTree); } }
        [Obsolete("use activeSelf / SetActive")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            m_ActiveSelf = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in r.Types) if (GetComponent(t) == null) AddComponent(t);
            Component c = Engine.Attach(this, componentType);
            Engine.Sync(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { List<T> r = new List<T>(); Collect(this, typeof(T), false, true, r); return r.ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { T[] all = GetComponentsInChildren<T>(includeInactive); return all.Length > 0 ? all[0] : default(T); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> r = new List<T>(); Collect(this, typeof(T), true, includeInactive, r); return r.ToArray(); }
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.ActiveInTree) continue;
                T c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        static void Collect<T>(GameObject go, Type type, bool recurse, bool includeInactive, List<T> into)
        {
            if (!includeInactive && !go.ActiveInTree) return;
            foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) into.Add((T)(object)c);
            if (recurse) foreach (Transform child in go.m_Transform.m_Children) Collect(child.m_GameObject, type, true, includeInactive, into);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
