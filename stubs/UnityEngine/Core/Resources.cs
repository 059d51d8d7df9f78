// Stand-in for Unity's Resources (headless player): host-registered prefabs, text files beside the program, else blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".txt", ".json", ".xml", ".bytes" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Registered.TryGetValue(path, out Object found) && found && systemTypeInstance.IsInstanceOfType(found)) return found;
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
            {
                foreach (string ext in textExtensions)
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
                if (systemTypeInstance == typeof(TextAsset)) return null;
            }
            Type type = systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance;
            string key = type.FullName + ":" + path;
            if (placeholders.TryGetValue(key, out Object cached) && cached) return cached;
            Object blank = Placeholder(type, Path.GetFileName(path));
            if (!(blank is null)) placeholders[key] = blank;
            return blank;
        }

        static Object Placeholder(Type type, string name)
        {
            Object o;
            if (type == typeof(GameObject)) { GameObject go = new GameObject(name); go.m_IsPrefab = true; go.m_DontDestroy = true; return go; }
            if (type == typeof(Material)) o = new Material((Shader)null);
            else if (type == typeof(Texture2D)) o = new Texture2D(2, 2);
            else if (typeof(Component).IsAssignableFrom(type)) return null;
            else { try { o = (Object)Activator.CreateInstance(type, true); } catch (MissingMethodException) { return null; } }
            o.name = name;
            return o;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void Reset() { Registered.Clear(); placeholders.Clear(); }
    }
}
