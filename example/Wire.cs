using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What a scene file holds, made by rule: a component on its own object, and for each empty
/// Inspector reference a child object named after the field that carries what the field asks for
/// (an object, a transform, a component with its own references, a blank sprite, an animator on the
/// same object). Arrays get the sizes a scene gives them; a scene then sets what differs.
/// </summary>
public static class Wire
{
    /// <summary>Array lengths by "Type.field"; fields not named get empty arrays.</summary>
    public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>();
    /// <summary>Clip tables by the type of the component whose Animator they drive.</summary>
    public static readonly Dictionary<Type, string> ClipsOf = new Dictionary<Type, string>();

    public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
        => (T)Make(typeof(T), name, parent, active);

    public static Component Make(Type type, string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        var c = go.AddComponent(type);
        Fill(c, 0);
        return c;
    }

    /// <summary>Gives every empty reference field of c an object of its own.</summary>
    public static void Fill(Component c, int depth)
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.GetValue(c) != null) continue;
                object v = Value(c, f.FieldType, f.Name, t.Name + "." + f.Name, depth);
                if (v != null) f.SetValue(c, v);
            }
    }

    static object Value(Component owner, Type type, string name, string key, int depth)
    {
        if (type == typeof(GameObject)) return Child(owner, name).gameObject;
        if (type == typeof(Transform)) return Child(owner, name);
        if (type == typeof(Sprite)) return new Sprite(name);
        if (type == typeof(AudioClip)) return new AudioClip(name);
        if (type == typeof(Animator))
        {
            var a = owner.GetComponent<Animator>() ?? owner.gameObject.AddComponent<Animator>();
            if (ClipsOf.TryGetValue(owner.GetType(), out var table)) a.runtimeAnimatorController = Clips.Parse(table);
            return a;
        }
        // A body, its collider and its renderer sit on the object itself.
        if (type == typeof(Rigidbody) || typeof(Collider).IsAssignableFrom(type) || typeof(Renderer).IsAssignableFrom(type))
            return owner.GetComponent(type) ?? owner.gameObject.AddComponent(type == typeof(Collider) ? typeof(BoxCollider) : type);
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
        {
            if (depth > 3) return null;
            var go = Child(owner, name).gameObject;
            var c = go.AddComponent(type);
            Fill(c, depth + 1);
            return c;
        }
        if (type.IsArray)
        {
            Sizes.TryGetValue(key, out int n);
            var e = type.GetElementType();
            var arr = Array.CreateInstance(e, n);
            for (int i = 0; i < n; i++) arr.SetValue(Value(owner, e, name + i, key, depth), i);
            return arr;
        }
        if (type == typeof(string)) return "";
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (type.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
            && type.GetConstructor(Type.EmptyTypes) != null)
            return Activator.CreateInstance(type);
        return null;
    }

    static Transform Child(Component owner, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(owner.transform, false);
        return go.transform;
    }
}
