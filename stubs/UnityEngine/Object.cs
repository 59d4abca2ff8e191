// Stand-in for the Unity engine: Object (null semantics, Instantiate, Destroy, finding) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] internal readonly int id = ++lastId;
        [NonSerialized] internal bool dead, dying;
        string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.dead;

        // False once destroyed, as for a null reference.
        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Destroys the object at the end of the frame (OnDisable, OnDestroy).
        public static void Destroy(Object obj) => Engine.MarkDestroy(obj);

        // Keeps a root object (and its children) through Single scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
                return;
            if (go.transform.parent != null)
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else
                go.sceneOf = SceneManagement.SceneManager.DontDestroy;
        }

        // An enabled-or-not component of that type on an active object, or null.
        public static T FindAnyObjectByType<T>() where T : Object
        {
            // Only components are scanned, so asking for GameObject finds nothing here, while
            // Unity returns an active GameObject.
            foreach (var go in Engine.Objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.comps)
                        if (c is T t)
                            return t;
            return null;
        }

        // Every component of that type (or every GameObject) on active objects.
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
        {
            // sortMode is ignored: results come in Engine.Objects order, then component order on
            // each object, even for InstanceID, which Unity sorts by instance ID.
            var found = new List<T>();
            foreach (var go in Engine.Objects)
                if (go.activeInHierarchy)
                    found.AddRange(go is T g ? new[] { g } : go.comps.OfType<T>());
            return found.ToArray();
        }

        // Copies a GameObject (or a component's) with its children as Unity's serializer does:
        // serialized fields (public or [SerializeField]) deep, references into the copied
        // hierarchy remapped, other fields as the constructor leaves them. Then Awake/OnEnable.
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // A null original throws NullReferenceException here rather than Unity's
            // ArgumentException. An original that is neither a GameObject nor a component, such as
            // a ScriptableObject, fails the cast with InvalidCastException, while Unity copies it.
            var src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var root = Shell(src, map);
            foreach (var pair in map)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map, 0);
            root.name = src.name + "(Clone)";
            root.transform.position = src.transform.position;
            root.transform.rotation = src.transform.rotation;
            Engine.SyncTree(root);
            return (T)map[original];
        }

        static GameObject Shell(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, self = src.activeSelf };
            if (src.transform is RectTransform)
                go.AddComponent<RectTransform>();
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.comps)
            {
                if (c is Transform)
                    continue;
                var copy = (Component)Engine.New(c.GetType());
                copy.go = go;
                go.comps.Add(copy);
                map[c] = copy;
            }
            foreach (var kid in src.transform.kids)
            {
                var k = Shell(kid.gameObject, map).transform;
                k.parentT = go.transform;
                go.transform.kids.Add(k);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        // Unity's rule, plus every field the engine stand-in itself declares.
        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsNotSerialized && !f.IsInitOnly && IsSerializable(f.FieldType)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.DeclaringType.Assembly == typeof(Object).Assembly);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            // Nested containers such as int[][] or List<List<int>> pass this check and get copied,
            // though Unity's serializer does not serialize them.
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly;
        }

        // As Unity's serializer leaves a new script or asset: no serialized string, array, list or
        // [Serializable] class field is null.
        internal static void Defaults(object o, int depth = 7)
        {
            for (var t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (!Serialized(f) || f.GetValue(o) != null || typeof(Object).IsAssignableFrom(ft) || depth == 0)
                        continue;
                    var v = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Engine.New(ft);
                    f.SetValue(o, v);
                    if (!ft.IsArray && !ft.IsGenericType && ft != typeof(string) && !ft.IsValueType)
                        Defaults(v, depth - 1);
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null)
                return null;
            if (v is Object o)
                return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string)
                return v;
            if (depth > 10)
                return null;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is IList list)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var item in list)
                    r.Add(CopyValue(item, map, depth + 1));
                return r;
            }
            var copy = Engine.New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Engine.New(type);
            Defaults(so);
            Wake(so);
            return so;
        }

        internal static void Wake(ScriptableObject so)
        {
            Engine.Assets.Add(so);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
        }
    }
}
