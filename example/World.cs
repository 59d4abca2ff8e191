using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// What the Unity editor does for a scene: makes objects, adds components and fills their
/// serialized fields, as an inspector would. Blank placeholders stand for art and sound.
/// </summary>
public static class World
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>Sets a field, serialized private ones too, by name.</summary>
    public static void Set(object target, string field, object value)
    {
        FieldOf(target, field).SetValue(target, value);
    }

    public static object Get(object target, string field)
    {
        return FieldOf(target, field).GetValue(target);
    }

    static FieldInfo FieldOf(object target, string field)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, All | BindingFlags.DeclaredOnly);
            if (f != null)
                return f;
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>
    /// Fills every serialized engine-object field still empty with a blank one on a child
    /// object named after the field, and does the same for the components it makes, as a
    /// scene's placeholders would. Arrays and the fields named in skip stay as they are.
    /// </summary>
    public static void Fill(object target, Transform owner, params string[] skip)
    {
        Fill(target, owner, new HashSet<string>(skip), 3);
    }

    static void Fill(object target, Transform owner, HashSet<string> skip, int depth)
    {
        for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
            {
                if (skip.Contains(f.Name) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    continue;
                if (f.GetValue(target) != null || !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                    continue;
                object value = Blank(f.FieldType, f.Name, owner);
                if (value == null)
                    continue;
                f.SetValue(target, value);
                if (value is MonoBehaviour mb && depth > 0)
                    Fill(mb, mb.transform, new HashSet<string>(), depth - 1);
            }
        }
    }

    public static object Blank(Type type, string name, Transform owner)
    {
        if (type == typeof(GameObject))
            return Obj(name, owner);
        if (type == typeof(Transform))
            return Obj(name, owner).transform;
        if (type == typeof(RectTransform))
            return Obj(name, owner).AddComponent<RectTransform>();
        if (typeof(Component).IsAssignableFrom(type))
            return type.IsAbstract ? null : Obj(name, owner).AddComponent(type);
        if (typeof(ScriptableObject).IsAssignableFrom(type))
            return ScriptableObject.CreateInstance(type);
        if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture))
        {
            var tex = new Texture2D(4, 4);
            return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 100) : (object)tex;
        }
        if (type == typeof(AudioClip))
            return AudioClip.Create(name, 44100, 1, 44100, false);
        // A material needs a shader nobody made: left empty, as an unset slot.
        return type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
    }

    public const float FrameTime = 1f / 30f;

    /// <summary>
    /// One frame, and what the engine sends the scripts beside it: trigger enter and exit when the
    /// player's collider comes within a unit of another one, and the task board's animation event.
    /// </summary>
    public static void Frame()
    {
        EngineHost.Step(FrameTime);
        Triggers();
        foreach (var board in Object.FindObjectsByType<StorySystem.Story_TaskBoard>(FindObjectsSortMode.None))
            if (board._baseAnimator.Triggers.Remove("Dance"))
                board.ChangeText();
    }

    /// <summary>Frames at 30 a second for that much game time.</summary>
    public static void Run(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime); i++)
            Frame();
    }

    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    static void Triggers()
    {
        var all = Object.FindObjectsByType<Collider2D>(FindObjectsSortMode.None);
        var now = new HashSet<(Collider2D, Collider2D)>();
        foreach (var player in all.Where(c => c.tag == "Player"))
            foreach (var other in all.Where(c => c != player && Mathf.Abs(c.transform.position.x - player.transform.position.x) < 1))
                now.Add((player, other));
        foreach (var pair in now.Where(p => !touching.Contains(p)))
            Send(pair, "OnTriggerEnter2D");
        foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
            Send(pair, "OnTriggerExit2D");
        touching = now;
    }

    static void Send((Collider2D player, Collider2D other) pair, string message)
    {
        pair.player.gameObject.SendMessage(message, pair.other, SendMessageOptions.DontRequireReceiver);
        pair.other.gameObject.SendMessage(message, pair.player, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Every text shown by an object's Text components, for the console.</summary>
    public static string TextOf(GameObject go)
    {
        var t = go.GetComponent<Text>();
        return t != null && !string.IsNullOrEmpty(t.text) ? " \"" + t.text + "\"" : "";
    }
}
