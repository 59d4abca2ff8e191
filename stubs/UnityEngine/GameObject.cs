// Stand-in for the Unity engine: GameObject (activation, components, messages, scene membership).
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal Scene sceneOf;
        internal bool self = true;

        public GameObject() : this("New Game Object") { }

        // Made active, in the scene being loaded or else the active scene.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tr = new Transform { go = this };
            comps.Add(tr);
            sceneOf = Engine.CreationScene;
            Engine.Objects.Add(this);
            foreach (var t in components)
                AddComponent(t);
        }

        public Transform transform => tr;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !dying && (tr.parentT == null || tr.parentT.go.activeInHierarchy);

        // The scene of the root object.
        public Scene scene
        {
            get
            {
                var t = tr;
                while (t.parentT != null)
                    t = t.parentT;
                return t.go.sceneOf;
            }
        }

        // Runs Awake/OnEnable or OnDisable (stopping coroutines) on the scripts affected.
        public void SetActive(bool value)
        {
            if (self == value || dead)
                return;
            self = value;
            Engine.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Adds [RequireComponent] types first. A RectTransform replaces the Transform. On an active
        // object Awake and OnEnable run at once (deferred while a scene's sceneLoaded runs).
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(tr is RectTransform))
                    tr = tr.BecomeRect();
                return tr;
            }
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null)
                    AddComponent(r.m_Type0);
            var c = (Component)Engine.New(componentType);
            Defaults(c);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour b)
                Engine.Sync(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps)
                if (c is T t)
                    return t;
            return default;
        }

        public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);

        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        // This object first, then its children depth-first; inactive ones skipped unless asked.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                var t = GetComponent<T>();
                if (t != null)
                    return t;
            }
            foreach (var kid in tr.kids)
            {
                var t = kid.go.GetComponentInChildren<T>(includeInactive);
                if (t != null)
                    return t;
            }
            return default;
        }

        // Calls the named method (no parameter, or one taking value) on every script of this
        // active object; an error is logged when none has it.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (var c in comps.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.dead)
                    continue;
                var m = Engine.Lookup(b.GetType(), methodName, p => p.Length == 0 || p.Length == 1
                    && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)));
                if (m == null)
                    continue;
                received = true;
                Engine.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum FindObjectsSortMode { None, InstanceID }
}
