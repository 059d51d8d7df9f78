// Stand-in for Unity's Object.Instantiate (headless player): clones a hierarchy, copies fields by reflection and remaps inner references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Headless
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly HashSet<Type> engineTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };

        public static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot is null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CreateTree(srcRoot, map);
            root.m_Name = srcRoot.m_Name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);

            Transform src = srcRoot.m_Transform, dst = root.m_Transform;
            dst.SetParentRaw(parent);
            if (position.HasValue) { dst.position = position.Value; dst.rotation = rotation.Value; }
            else if (!(parent is null) && !worldStays) { dst.m_LocalPosition = src.m_LocalPosition; dst.m_LocalRotation = src.m_LocalRotation; }
            else { dst.position = src.position; dst.rotation = src.rotation; }

            foreach (object o in new List<object>(map.Values)) if (o is Component c) c.OnAfterClone();
            Engine.Sync(root);
            return (Object)map[original];
        }

        static GameObject CreateTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.m_Name, src.m_Transform.GetType());
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (Component c in src.m_Components)
                if (!(c is Transform) && !c.m_Destroyed) map[c] = Engine.Attach(go, c.GetType());
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cgo = CreateTree(child.m_GameObject, map);
                cgo.m_Transform.SetParentRaw(go.m_Transform);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Transform st)
            {
                Transform dt = (Transform)dst;
                dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
            }
            if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            CopyDeclared(src, dst, src.GetType(), map, 0);
        }

        static void CopyDeclared(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && !engineTypes.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
            if (v is Object o) return (o is GameObject || o is Component) && map.TryGetValue(o, out object m) ? m : v;
            if (map.TryGetValue(v, out object done)) return done;
            if (depth > 8) return v;
            Type type = v.GetType();
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                if (!type.GetElementType().IsValueType && type.GetElementType() != typeof(string) && a.Rank == 1)
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                map[v] = copy;
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[v] = list;
                foreach (object e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[v] = copy;
                CopyDeclared(v, copy, type, map, depth + 1);
                return copy;
            }
            return v;
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static Object CloneAsset(Object original)
        {
            Object copy = (Object)memberwise.Invoke(original, null);
            copy.m_InstanceID = Object.NewId();
            copy.m_Name = original.m_Name + "(Clone)";
            return copy;
        }
    }
}
