// Stand-in for Unity's GameObject (headless player): name, layer, tag, activation, components, Find and messages.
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

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, typeof(Transform)) { }
        public GameObject(string name, params Type[] components) : this(name, typeof(Transform))
        {
            foreach (Type t in components) AddComponent(t);
        }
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
        public bool CompareTag(string tag) { return m_Tag == tag; }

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
        [Obsolete] public void SetActiveRecursively(bool state) { foreach (Transform t in m_Transform.m_Children.ToArray()) t.m_GameObject.SetActiveRecursively(state); SetActive(state); }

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
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components) if (c.GetType().Name == type && !c.m_Destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { List<T> r = new List<T>(); Collect(this, typeof(T), false, true, r); return r.ToArray(); }
        public Component[] GetComponents(Type type) { List<Component> r = new List<Component>(); Collect(this, type, false, true, r); return r.ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { T[] all = GetComponentsInChildren<T>(includeInactive); return all.Length > 0 ? all[0] : default(T); }
        public Component GetComponentInChildren(Type type) { Component[] all = GetComponentsInChildren(type, false); return all.Length > 0 ? all[0] : null; }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> r = new List<T>(); Collect(this, typeof(T), true, includeInactive, r); return r.ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { List<Component> r = new List<Component>(); Collect(this, type, true, includeInactive, r); return r.ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
            {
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
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = Messages.Send(this, methodName, parameter);
            foreach (Transform child in m_Transform.m_Children.ToArray()) any |= Broadcast(child.m_GameObject, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            bool any = Messages.Send(go, methodName, parameter);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) any |= Broadcast(child.m_GameObject, methodName, parameter);
            return any;
        }

        // Active objects only; a name, or a path "A/B/C" ("/A/B" anchors at a root).
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            foreach (GameObject go in Engine.Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (name.IndexOf('/') < 0 ? go.m_Name == name : Engine.PathMatches(go, name)) return go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { GameObject[] all = FindGameObjectsWithTag(tag); return all.Length > 0 ? all[0] : null; }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects.FindAll(go => go.activeInHierarchy && go.m_Tag == tag).ToArray();
        }
    }
}
