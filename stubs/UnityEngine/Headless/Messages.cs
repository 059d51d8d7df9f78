// Stand-in for Unity's script messaging (headless player): finds message methods by name on any visibility and calls them safely.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Headless
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        // paramCount -1: any method of that name with 0 or 1 parameters (1 preferred).
        public static MethodInfo Find(Type type, string name, int paramCount)
        {
            if (name == null) return null;
            var key = (type, name, paramCount);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (paramCount >= 0 ? n == paramCount : n <= 1) { if (found == null || n > found.GetParameters().Length) found = m; }
                }
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        // Calls the method (null: nothing); exceptions are logged and swallowed as Unity does.
        public static object Invoke(object target, MethodInfo m, object arg)
        {
            if (m == null) return null;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new object[] { arg == null && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : arg };
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // A plain message (Awake, Update, ...): no parameters; an IEnumerator result starts a coroutine.
        public static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name, 0);
            if (m == null) return;
            if (Invoke(b, m, null) is IEnumerator e) b.StartCoroutine(e);
        }

        public static void Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Find(b.GetType(), name, 1);
            if (m != null) Invoke(b, m, arg);
        }

        // SendMessage: every MonoBehaviour of an active object that has the method; true if one had it.
        public static bool Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b is null || b.m_Destroyed) continue;
                MethodInfo m = Find(b.GetType(), name, -1);
                if (m == null) continue;
                any = true;
                if (Invoke(b, m, value) is IEnumerator e) b.StartCoroutine(e);
            }
            return any;
        }
    }
}
