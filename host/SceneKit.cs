// What the scene files held beside the game's objects: the builders' tools. Objects are built inside an
// inactive root, their fields set, every reference left unset filled with a blank placeholder (missing art
// is a blank placeholder), and the root activated: Unity sets serialized fields before Awake.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Headless;
using GarviZoTranslator;
using Object = UnityEngine.Object;
using GameButton = IxlaVel.Gaming.Engine.Button;

public static class SceneKit
{
    public static GameObject Obj(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    // A menu button: posts its notification with Data while the game is on its layer.
    public static GameButton Btn(GameObject parent, string name, string notification, string layer, string data = "")
    {
        return SetUp(Add<GameButton>(name, parent), notification, layer, data);
    }

    public static GameButton SetUp(GameButton button, string notification, string layer, string data = "")
    {
        button.NotificationName = notification;
        button.Layer = layer;
        button.Data = data;
        return button;
    }

    // A translated label on the object (beside its button): the key's text in the current language.
    public static TextTranslator Label(GameObject go, string key)
    {
        if (go.GetComponent<TextMesh>() == null)
            go.AddComponent<TextMesh>();
        var tt = go.AddComponent<TextTranslator>();
        tt.key = key;
        return tt;
    }

    // A text object whose key the game sets.
    public static TextTranslator Translated(string name, GameObject parent)
    {
        return Label(Obj(name, parent), "");
    }

    // Art shown as text: an icon the player reads in the screen dump.
    public static GameObject Icon(GameObject parent, string name, string text)
    {
        var icon = Obj(name, parent);
        icon.AddComponent<TextMesh>().text = text;
        return icon;
    }

    // A template for Instantiate, outside the scene; filled like the scene's objects.
    public static GameObject Prefab(string name, Action<GameObject> build)
    {
        var go = new GameObject(name);
        Player.MakePrefab(go);
        build(go);
        Fill(go);
        return go;
    }

    // Fills the unset references of every game component below root, then activates it.
    public static void Open(GameObject root)
    {
        Fill(root);
        root.SetActive(true);
    }

    public static void Fill(GameObject root)
    {
        foreach (var component in root.GetComponentsInChildren<Component>(true))
            Fill(component, 3);
    }

    static void Fill(Component component, int depth)
    {
        var assembly = component.GetType().Assembly;
        if (assembly == typeof(Object).Assembly)
            return;
        for (var type = component.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || (field.Attributes & FieldAttributes.NotSerialized) != 0 || field.IsInitOnly
                    || field.IsDefined(typeof(HideInInspector)))
                    continue;
                var value = field.GetValue(component);
                var ft = field.FieldType;
                if (ft == typeof(string))
                {
                    if (value == null)
                        field.SetValue(component, "");
                }
                else if (ft.IsArray)
                {
                    var array = (Array)value ?? Array.CreateInstance(ft.GetElementType(), 0);
                    for (int i = 0; i < array.Length; i++)
                        if (array.GetValue(i) == null)
                            array.SetValue(Blank(ft.GetElementType(), field.Name + i, component.gameObject, depth), i);
                    field.SetValue(component, array);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    if (value == null)
                        field.SetValue(component, Activator.CreateInstance(ft));
                }
                else if (value == null || (value is Object o && o == null))
                {
                    var blank = Blank(ft, field.Name, component.gameObject, depth);
                    if (blank != null)
                        field.SetValue(component, blank);
                }
            }
        }
    }

    // A blank object of the field's type: a child object for scene objects and components, an empty asset else.
    static object Blank(Type type, string name, GameObject owner, int depth)
    {
        if (depth <= 0 || type.IsAbstract && type != typeof(Renderer))
            return null;
        if (type == typeof(GameObject))
            return Obj(name, owner);
        if (type == typeof(Transform))
            return Obj(name, owner).transform;
        if (typeof(Component).IsAssignableFrom(type) && !IsSingleton(type))
        {
            var child = Obj(name, owner);
            if (typeof(GarviZoTranslator.TextTranslator).IsAssignableFrom(type))
                child.AddComponent<TextMesh>();
            var c = child.AddComponent(type == typeof(Renderer) ? typeof(MeshRenderer) : type);
            Fill(c, depth - 1);
            return c;
        }
        if (type == typeof(Material))
            return new Material(Shader.Find("Standard")) { name = name };
        if (typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        return null;
    }

    // Managers reached through a static Me or Instance are the scene's one object, never a blank copy.
    static bool IsSingleton(Type type)
    {
        const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        foreach (var name in new[] { "Me", "Instance" })
        {
            var p = type.GetProperty(name, Static);
            var f = type.GetField(name, Static);
            if ((p != null && p.PropertyType.IsAssignableFrom(type)) || (f != null && f.FieldType.IsAssignableFrom(type)))
                return true;
        }
        return false;
    }
}
