// Stand-in for Unity's player loop and scene (headless player): object registry, activation, destruction, frames and level loads.
using System;
using System.Collections.Generic;

namespace UnityEngine.Headless
{
    internal static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();   // creation order
        public static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static string pendingScene;
        public static bool InFrame;

        public static Component Attach(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.m_Transform)) return go.m_Transform;
                ReplaceTransform(go, type);
                return go.m_Transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour b) Behaviours.Add(b);
            return c;
        }

        // AddComponent<RectTransform>() swaps the plain Transform for one of the requested kind.
        static void ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.m_Transform, t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = go;
            t.m_LocalPosition = old.m_LocalPosition; t.m_LocalRotation = old.m_LocalRotation; t.m_LocalScale = old.m_LocalScale;
            Transform parent = old.m_Parent;
            int index = parent is null ? -1 : parent.m_Children.IndexOf(old);
            if (index >= 0) parent.m_Children[index] = t;
            t.m_Parent = parent;
            foreach (Transform child in old.m_Children) { child.m_Parent = t; t.m_Children.Add(child); }
            old.m_Children.Clear();
            old.m_Destroyed = true;
            go.m_Components[go.m_Components.IndexOf(old)] = t;
            go.m_Transform = t;
        }

        // Brings every behaviour below go in line with its object's activation: Awake, OnEnable, OnDisable.
        public static void Sync(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && !b.m_Destroyed) SyncBehaviour(b);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) Sync(child.m_GameObject);
        }

        static void SyncBehaviour(MonoBehaviour b)
        {
            if (!b.m_Awoken && b.gameObject.activeInHierarchy) { b.m_Awoken = true; Messages.Call(b, "Awake"); }
            if (b.m_Destroyed) return;
            bool active = b.gameObject.activeInHierarchy;
            bool on = active && b.m_Enabled && b.m_Awoken;
            if (on && !b.m_OnEnabled) { b.m_OnEnabled = true; Messages.Call(b, "OnEnable"); }
            else if (!on && b.m_OnEnabled) { b.m_OnEnabled = false; Messages.Call(b, "OnDisable"); }
            if (!active) b.StopAllCoroutines();
        }

        public static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && !mb.m_Destroyed && !(mb.m_GameObject is null)) SyncBehaviour(mb);
        }

        public static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        public static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            if (obj is GameObject go) { Disable(go); Kill(go); go.m_Transform.SetParentRaw(null); }
            else if (obj is Transform) Debug.LogWarning("Destroying a Transform is not allowed; destroy its GameObject.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b) { if (b.m_OnEnabled) { b.m_OnEnabled = false; Messages.Call(b, "OnDisable"); } Final(b); }
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Disable(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && b.m_OnEnabled && !b.m_Destroyed) { b.m_OnEnabled = false; Messages.Call(b, "OnDisable"); }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) Disable(child.m_GameObject);
        }

        static void Kill(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray()) { if (c is MonoBehaviour b) Final(b); c.m_Destroyed = true; }
            go.m_Destroyed = true;
            Objects.Remove(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) Kill(child.m_GameObject);
        }

        static void Final(MonoBehaviour b)
        {
            if (b.m_Destroyed) return;
            if (b.m_Awoken) Messages.Call(b, "OnDestroy");
            b.StopAllCoroutines();
            b.CancelInvoke();
            b.m_Destroyed = true;
            Behaviours.Remove(b);
        }

        public static string PathOf(GameObject go)
        {
            string path = go.m_Name;
            for (Transform t = go.m_Transform.m_Parent; !(t is null); t = t.m_Parent) path = t.m_GameObject.m_Name + "/" + path;
            return path;
        }

        public static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in Objects.ToArray())
                if (go.m_Transform.m_Parent is null && !go.m_Destroyed) yield return go;
        }

        public static void LoadLevel(string name)
        {
            if (!Scenes.ContainsKey(name ?? "")) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            pendingScene = name;
        }

        // The host's start: immediate outside a frame.
        public static void LoadSceneNow(string name)
        {
            if (InFrame || !Scenes.ContainsKey(name ?? "")) LoadLevel(name); else LoadNow(name);
        }

        static void LoadNow(string name)
        {
            foreach (GameObject root in Roots()) if (!root.m_DontDestroy) DestroyNow(root);
            pendingDestroy.RemoveAll(p => p.Key.m_Destroyed);
            Application.s_LoadedLevelName = name;
            try { Scenes[name](); } catch (Exception e) { Debug.LogException(e); }
        }

        public static void Step(float dt)
        {
            InFrame = true;
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();
                RunStarts();
                ForEachActive("FixedUpdate");
                ForEachActive("Update");
                Scheduler.ResumeAfterUpdate();
                Scheduler.RunTimers();
                ForEachActive("LateUpdate");
                GUI.s_Drawn.Clear();
                ForEachActive("OnGUI");
                GUI.s_Clicked = null;
                Scheduler.ResumeEndOfFrame();
                foreach (var p in pendingDestroy.ToArray())
                    if (p.Value <= Time.time) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
            }
            finally { InFrame = false; }
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
            Input.EndFrame();
        }

        static void RunStarts()
        {
            for (int round = 0; round < 10; round++)
            {
                bool any = false;
                foreach (MonoBehaviour b in Behaviours.ToArray())
                {
                    if (b.m_Started || b.m_Destroyed || !b.m_OnEnabled) continue;
                    b.m_Started = true; any = true;
                    Messages.Call(b, "Start");
                }
                if (!any) break;
            }
        }

        static void ForEachActive(string message)
        {
            foreach (MonoBehaviour b in Behaviours.ToArray())
                if (b.m_Started && b.m_OnEnabled && !b.m_Destroyed) Messages.Call(b, message);
        }

        public static void Reset()
        {
            // as on quitting: every object is disabled and destroyed with its messages
            foreach (GameObject root in Roots()) DestroyNow(root);
            foreach (GameObject go in Objects.ToArray()) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
            Objects.Clear(); Behaviours.Clear(); Scenes.Clear(); pendingDestroy.Clear(); pendingScene = null; InFrame = false;
            Scheduler.Reset();
        }
    }
}
