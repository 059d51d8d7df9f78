// Stand-in for the Unity player itself (headless player): the host's handle to scenes, frames, clicks and a text dump of the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine.Headless
{
    public static class Player
    {
        // Set by the host: first line of Screen() (e.g. the game's current layer).
        public static Func<string> StatusLine;

        public static void RegisterScene(string name, Action build) { Engine.Scenes[name] = build; }

        // A prefab or asset for Resources.Load(path); a GameObject becomes a template outside the scene.
        public static void RegisterResource(string path, Object obj)
        {
            if (obj is GameObject go) { MakePrefab(go); go.transform.root.gameObject.m_DontDestroy = true; }
            Resources.Registered[path] = obj;
        }

        // Takes a GameObject out of the scene as an Instantiate template: never active, updated, found or unloaded.
        // Create its components after this call (or its Awake has already run).
        public static void MakePrefab(GameObject go)
        {
            GameObject root = go.transform.root.gameObject;
            root.m_IsPrefab = true;
            Engine.Sync(root);
        }

        public static void LoadScene(string name) { Engine.LoadSceneNow(name); }
        public static void Step(float deltaTime) { Engine.Step(deltaTime); }
        public static void Run(float seconds, float frameTime = 1f / 30f)
        {
            for (float t = 0f; t < seconds - frameTime * 0.001f; t += frameTime) Engine.Step(frameTime);
        }

        public static string DataPath
        {
            get { return Application.persistentDataPath; }
            set { Directory.CreateDirectory(value); Application.persistentDataPath = value; PlayerPrefs.DropCache(); }
        }

        public static bool QuitRequested { get { return Application.s_QuitRequested; } }

        public static void Pause(bool paused) { foreach (MonoBehaviour b in Engine.Behaviours.ToArray()) if (!b.m_Destroyed) Messages.Call(b, "OnApplicationPause", paused); }
        public static void Quit()
        {
            foreach (MonoBehaviour b in Engine.Behaviours.ToArray()) if (!b.m_Destroyed) Messages.Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            Engine.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DropCache();
            Application.s_QuitRequested = false;
            Application.s_LoadedLevelName = "";
        }

        static IEnumerable<GameObject> Live()
        {
            foreach (GameObject go in Engine.Objects.ToArray()) if (!go.m_Destroyed && go.activeInHierarchy) yield return go;
            foreach (GameObject go in Engine.Objects.ToArray()) if (!go.m_Destroyed && !go.activeInHierarchy && !go.m_Transform.root.gameObject.m_IsPrefab) yield return go;
        }

        // Exact path "Root/Child", then a path suffix, then a plain name; active objects first. "NAME#2" is the second
        // object that NAME finds (e.g. the rows of a list, all "Friend(Clone)"), "NAME#2/Child" a child of it.
        public static GameObject Find(string nameOrPath)
        {
            int hash = nameOrPath.IndexOf('#'), n;
            string rest = hash > 0 ? nameOrPath.Substring(hash + 1) : "";
            int slash = rest.IndexOf('/');
            if (!int.TryParse(slash < 0 ? rest : rest.Substring(0, slash), out n)) return Matches(nameOrPath).FirstOrDefault();
            GameObject go = Matches(nameOrPath.Substring(0, hash)).Distinct().Skip(n - 1).FirstOrDefault();
            return slash < 0 || go == null ? go : go.transform.Find(rest.Substring(slash + 1))?.gameObject;
        }

        static IEnumerable<GameObject> Matches(string nameOrPath)
        {
            foreach (GameObject go in Live()) if (Engine.PathOf(go) == nameOrPath) yield return go;
            foreach (GameObject go in Live()) if (Engine.PathOf(go).EndsWith("/" + nameOrPath)) yield return go;
            foreach (GameObject go in Live()) if (go.m_Name == nameOrPath) yield return go;
        }

        // A click on the IMGUI button (GUI.Button) of this label drawn in the last frame: the next OnGUI pass answers it.
        public static bool ClickGUI(string label)
        {
            if (!GUI.s_Drawn.Contains(label)) return false;
            GUI.s_Clicked = label;
            return true;
        }

        public static void Click(GameObject go)
        {
            if (!go || !go.activeInHierarchy) { Debug.LogWarning("Click: " + (go ? go.name : "null") + " is not active"); return; }
            // the tap lands on what the object shows: a child that handles clicks when the object itself does not
            if (!HasHandler(go))
                foreach (Transform t in go.GetComponentsInChildren<Transform>()) if (HasHandler(t.gameObject)) { go = t.gameObject; break; }
            Input.Click(go.transform.position);
            PointerEventData data = new PointerEventData();
            foreach (Component c in Handlers(go)) if (c is IPointerDownHandler h) Safe(() => h.OnPointerDown(data));
            foreach (Component c in Handlers(go)) if (c is MonoBehaviour b) Messages.Call(b, "OnMouseDown");
            foreach (Component c in Handlers(go)) if (c is IPointerUpHandler h) Safe(() => h.OnPointerUp(data));
            foreach (Component c in Handlers(go)) if (c is MonoBehaviour b) Messages.Call(b, "OnMouseUp");
            foreach (Component c in Handlers(go)) if (c is MonoBehaviour b) Messages.Call(b, "OnMouseUpAsButton");
            foreach (Component c in Handlers(go)) if (c is IPointerClickHandler h) Safe(() => h.OnPointerClick(data));
        }

        static bool HasHandler(GameObject go)
        {
            foreach (Component c in Handlers(go)) if (c is MonoBehaviour || c is IPointerClickHandler) return true;
            return false;
        }

        static IEnumerable<Component> Handlers(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (!c.m_Destroyed && go.activeInHierarchy && (!(c is Behaviour b) || b.m_Enabled)) yield return c;
        }

        static void Safe(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            if (StatusLine != null) { string s = null; Safe(() => s = StatusLine()); sb.Append(s).Append('\n'); }
            foreach (GameObject root in Engine.Roots()) Dump(root, sb);
            foreach (string label in GUI.s_Drawn) sb.Append("GUI button: ").Append(label).Append('\n');
            return sb.ToString();
        }

        static void Dump(GameObject go, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            string text = TextOf(go);
            if (!string.IsNullOrEmpty(text)) sb.Append(Engine.PathOf(go)).Append(": ").Append(Escape(text)).Append('\n');
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) Dump(child.m_GameObject, sb);
        }

        static string Escape(string s) { return s.Replace("\r", "").Replace("\n", "\\n"); }

        static object Member(object o, string name)
        {
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public;
            try
            {
                PropertyInfo p = o.GetType().GetProperty(name, f);
                if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(o);
                FieldInfo fi = o.GetType().GetField(name, f);
                return fi?.GetValue(o);
            }
            catch (Exception) { return null; }
        }

        static string TextOf(GameObject go)
        {
            foreach (Component c in Handlers(go))
                if (Member(c, "text") is string s && s.Length > 0) return s;
            return null;
        }

        public static string Describe(GameObject go)
        {
            if (!go) return "(destroyed)";
            Transform t = go.transform;
            StringBuilder sb = new StringBuilder();
            sb.Append("path: ").Append(Engine.PathOf(go)).Append('\n');
            sb.Append("position: ").Append(t.position).Append('\n');
            sb.Append("rotation: ").Append(t.eulerAngles).Append('\n');
            sb.Append("localScale: ").Append(t.localScale).Append('\n');
            sb.Append("activeSelf: ").Append(go.activeSelf).Append('\n');
            sb.Append("activeInHierarchy: ").Append(go.activeInHierarchy).Append('\n');
            string text = TextOf(go);
            if (text != null) sb.Append("text: ").Append(Escape(text)).Append('\n');
            object color = null;
            foreach (Component c in go.m_Components) if ((color = Member(c, "color")) is Color) break; else color = null;
            if (color == null)
                foreach (Component c in go.m_Components)
                    if (c is Renderer && Member(c, "material") is object m && (color = Member(m, "color")) is Color) break; else color = null;
            if (color != null) sb.Append("color: ").Append(color).Append('\n');
            foreach (Component c in go.m_Components)
                if (Member(c, "sprite") is Object sprite && sprite) { sb.Append("sprite: ").Append(sprite.name).Append('\n'); break; }
            return sb.ToString();
        }
    }
}
