// Stand-in for the Unity engine: EngineHost (the host side: frames, reset, keys, prefs file) and the player loop behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // What Unity's player does for the scripts; no game script calls it.
    public static class EngineHost
    {
        // Scene names by build index, for SceneManager.LoadScene(int).
        public static string[] BuildScenes { get; set; }

        // The last URL Application.OpenURL was given.
        public static string LastURL { get; set; }

        // When set, PlayerPrefs loads from this file and every change writes it.
        public static string PrefsFile { get => PlayerPrefs.file; set => PlayerPrefs.Open(value); }

        // GetKeyDown (and a typed character) during the next frame; GetKey until released.
        public static void Press(KeyCode key) => Input.Press(key);

        // GetKeyUp during the next frame.
        public static void Release(KeyCode key) => Input.Release(key);

        // One frame: time (deltaTime = seconds * timeScale), Start, Update, due Invokes and
        // coroutines, LateUpdate, visibility; then Destroys, scene changes, key flags cleared.
        public static void Step(float seconds = 1f / 30f)
        {
            // No FixedUpdate or physics step runs in this loop, unlike in Unity's player loop.
            Time.Advance(seconds);
            var scripts = Engine.Scripts();
            foreach (var b in scripts)
                if (b.onEnabled && !b.started)
                {
                    b.started = true;
                    Engine.Send(b, "Start");
                }
            foreach (var b in scripts)
                if (b.onEnabled && b.started)
                    Engine.Send(b, "Update");
            Engine.RunInvokes();
            Engine.RunCoroutines();
            foreach (var b in scripts)
                if (b.onEnabled && b.started)
                    Engine.Send(b, "LateUpdate");
            Engine.CheckVisibility();
            Engine.DestroyPending();
            SceneManager.Process();
            Input.EndFrame();
        }

        // A new engine: every object destroyed (OnDisable/OnDestroy) and forgotten, assets too; no
        // scenes, handlers, keys, invokes, coroutines, prefs or prefs file; time 0. BuildScenes stays.
        public static void Reset()
        {
            foreach (var go in Engine.Objects.ToArray())
                if (go.transform.parent == null)
                    Engine.DestroyNow(go);
            foreach (var asset in Engine.Assets)
                asset.dead = true;
            Engine.Clear();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Random.Reset();
            Screen.SetResolution(1920, 1080, true);
            Application.targetFrameRate = -1;
            QualitySettings.vSyncCount = 1;
            LastURL = null;
        }
    }

    // The engine's state and the script life cycle.
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<ScriptableObject> Assets = new List<ScriptableObject>();
        internal static Scene Loading;
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        sealed class Pending
        {
            internal MonoBehaviour owner;
            internal string name;
            internal double due;
        }

        internal static Scene CreationScene => Loading.IsValid() ? Loading : SceneManager.GetActiveScene();

        internal static void Clear()
        {
            Objects.Clear();
            Assets.Clear();
            deferred.Clear();
            toDestroy.Clear();
            invokes.Clear();
            coroutines.Clear();
            Loading = default;
        }

        internal static object New(Type t)
        {
            bool plain = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
            return plain ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
        }

        internal static void RemoveRef<T>(List<T> list, T item) => list.RemoveAll(x => ReferenceEquals(x, item));

        internal static List<MonoBehaviour> Scripts() => Objects.SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList();


        // The most derived declaration by that name whose parameters fit, private too.
        internal static MethodInfo Lookup(Type t, string name, Func<ParameterInfo[], bool> fits)
        {
            for (; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && fits(m.GetParameters()))
                        return m;
            return null;
        }

        static MethodInfo Find(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out var m))
                methods[(t, name)] = m = Lookup(t, name, p => p.Length == 0);
            return m;
        }

        internal static void Send(object target, string name)
        {
            var m = Find(target.GetType(), name);
            if (m != null)
                Call(target, m, null);
        }

        // A script's exception is printed, as Unity logs it; the frame goes on.
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(target, args) is IEnumerator routine && m.Name == "Start" && target is MonoBehaviour b)
                    b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }


        // Awake once when first active (held back during sceneLoaded), then OnEnable/OnDisable as
        // it turns active and enabled or not; an inactive object's coroutines stop.
        internal static void Sync(MonoBehaviour b)
        {
            if (b.dead)
                return;
            if (b.dying || !b.go.activeInHierarchy)
            {
                StopCoroutines(b);
                if (b.onEnabled)
                {
                    b.onEnabled = false;
                    Send(b, "OnDisable");
                }
                return;
            }
            if (!b.awoken)
            {
                if (Loading.IsValid())
                {
                    if (!b.queued)
                        deferred.Add(b);
                    b.queued = true;
                    return;
                }
                b.awoken = true;
                Send(b, "Awake");
                if (b.dead || b.dying || !b.go.activeInHierarchy)
                    return;
            }
            if (b.enabled && !b.onEnabled)
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
            else if (!b.enabled && b.onEnabled)
            {
                b.onEnabled = false;
                Send(b, "OnDisable");
            }
        }

        internal static void SyncTree(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour b)
                    Sync(b);
            foreach (var kid in go.transform.kids.ToArray())
                SyncTree(kid.go);
        }

        // Awake/OnEnable held back during sceneLoaded, in creation order.
        internal static void FlushDeferred()
        {
            var list = deferred.OrderBy(b => b.id).ToList();
            deferred.Clear();
            foreach (var b in list)
            {
                b.queued = false;
                Sync(b);
            }
        }


        internal static void MarkDestroy(Object o)
        {
            if (o && !toDestroy.Contains(o))
                toDestroy.Add(o);
        }

        internal static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in batch)
                    DestroyNow(o);
            }
        }

        // OnDisable, then OnDestroy (scripts that were awake); then the object is gone.
        internal static void DestroyNow(Object o)
        {
            var go = o as GameObject;
            // A Transform is skipped silently here, whereas Unity also refuses to destroy one but
            // logs an error.
            if (!o || o is Transform)
                return;
            // Other objects, such as assets, are only marked dead here, whereas Unity would also
            // send a ScriptableObject its OnDisable and OnDestroy.
            if (go is null && !(o is Component))
            {
                o.dead = true;
                return;
            }
            var objects = new List<GameObject>();
            if (!(go is null))
                Collect(go, objects);
            var parts = go is null ? new List<Component> { (Component)o } : objects.SelectMany(g => g.comps).ToList();
            foreach (var g in objects)
                g.dying = true;
            foreach (var p in parts)
            {
                p.dying = true;
                if (p is MonoBehaviour b)
                    Sync(b);
            }
            foreach (var p in parts)
                if (p is MonoBehaviour b && b.awoken)
                    Send(b, "OnDestroy");
            foreach (var p in parts)
            {
                p.dead = true;
                if (p is MonoBehaviour b)
                {
                    StopCoroutines(b);
                    invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
                }
            }
            if (go is null)
            {
                RemoveRef(((Component)o).go.comps, (Component)o);
                return;
            }
            if (!(go.tr.parentT is null))
                RemoveRef(go.tr.parentT.kids, go.tr);
            foreach (var g in objects)
                g.dead = true;
            Objects.RemoveAll(g => g.dead);
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var kid in go.transform.kids)
                Collect(kid.go, into);
        }


        internal static void AddInvoke(MonoBehaviour b, string name, float seconds)
        {
            if (Find(b.GetType(), name) == null)
                Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
            else
                invokes.Add(new Pending { owner = b, name = name, due = Time.now + seconds });
        }

        // Due ones, earliest first (a microsecond of float error allowed).
        internal static void RunInvokes()
        {
            foreach (var p in invokes.Where(i => Time.now + 1e-6 >= i.due).OrderBy(i => i.due).ToList())
                if (invokes.Remove(p))
                    Send(p.owner, p.name);
        }


        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (!b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (var c in coroutines)
                if (ReferenceEquals(c.owner, b))
                    c.done = true;
        }

        // To the next yield. Each waits a frame at least; WaitForSeconds scaled time; a Coroutine,
        // nested IEnumerator or AsyncOperation until done.
        static void Advance(Coroutine c)
        {
            object y;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
                y = c.routine.Current;
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            c.frame = Time.frameCount + 1;
            c.until = y is WaitForSeconds w ? Time.now + w.seconds : double.MinValue;
            c.waitFor = y is IEnumerator nested ? StartCoroutine(c.owner, nested) : y;
        }

        static bool Ready(Coroutine c) =>
            Time.frameCount >= c.frame && Time.now + 1e-6 >= c.until
            && !(c.waitFor is Coroutine w && !w.done) && !(c.waitFor is AsyncOperation a && !a.isDone);

        internal static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && Ready(c))
                    Advance(c);
            coroutines.RemoveAll(c => c.done);
        }


        // An enabled renderer of an active object is seen while in the main camera's view; its
        // scripts get OnBecameVisible/Invisible on change. Unseen at first; silently when hidden.
        internal static void CheckVisibility()
        {
            var cam = Camera.main;
            foreach (var go in Objects.ToArray())
                foreach (var c in go.comps.ToArray())
                {
                    if (!(c is Renderer r) || r.dead)
                        continue;
                    bool can = r.enabled && go.activeInHierarchy;
                    bool seen = can && cam != null && cam.Sees(r);
                    if (seen == r.visible)
                        continue;
                    r.visible = seen;
                    if (can)
                        foreach (var s in go.comps.ToArray())
                            if (s is MonoBehaviour b)
                                Send(b, seen ? "OnBecameVisible" : "OnBecameInvisible");
                }
        }
    }
}
