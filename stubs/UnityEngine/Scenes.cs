// Stand-in for the Unity engine: SceneManager, Scene, LoadSceneMode, AsyncOperation (scenes are built by the host in sceneLoaded).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Only isDone exists here; Unity's AsyncOperation also has progress, priority,
    /// allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handle;

        internal Scene(int handle, string name, int buildIndex)
        {
            this.handle = handle;
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }

        // Index in EngineHost.BuildScenes, or -1.
        public int buildIndex { get; }

        public bool IsValid() => handle != 0;

        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return Engine.Objects.FindAll(go => go.transform.parent == null && go.sceneOf.handle == h).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object other) => other is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    // Loads and unloads take effect at the end of the frame. A loaded scene starts empty: the
    // host builds its objects in sceneLoaded, and their Awake/OnEnable wait until every handler
    // has returned.
    public static class SceneManager
    {
        internal static readonly Scene DontDestroy = new Scene(-1, "DontDestroyOnLoad", -1);
        static readonly List<Scene> loaded = new List<Scene>();
        static readonly List<Op> ops = new List<Op>();
        static Scene active;
        static int lastHandle;

        sealed class Op
        {
            internal string name;
            internal int index;
            internal LoadSceneMode? mode;
            internal AsyncOperation done;
        }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // The last scene loaded Single (invalid before any load).
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // A name missing from EngineHost.BuildScenes is still loaded here, with build index
            // -1; Unity logs an error and loads nothing for a scene that is not in the build.
            Queue(sceneName, Array.IndexOf(EngineHost.BuildScenes ?? new string[0], sceneName), mode);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var names = EngineHost.BuildScenes;
            if (names == null || sceneBuildIndex < 0 || sceneBuildIndex >= names.Length)
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded: it is not in EngineHost.BuildScenes.");
            else
                Queue(names[sceneBuildIndex], sceneBuildIndex, mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => Queue(sceneName, -1, null);

        static AsyncOperation Queue(string name, int index, LoadSceneMode? mode)
        {
            var op = new Op { name = name, index = index, mode = mode, done = new AsyncOperation() };
            ops.Add(op);
            return op.done;
        }

        // End of frame: the loads and unloads asked for so far, in order.
        internal static void Process()
        {
            var batch = ops.ToArray();
            ops.Clear();
            foreach (var op in batch)
            {
                if (op.mode == null)
                    Unload(op.name);
                else
                    Load(op);
                op.done.isDone = true;
            }
        }

        static void Unload(string name)
        {
            int i = loaded.FindIndex(s => s.name == name);
            if (i < 0)
            {
                Debug.LogError("Scene to unload is invalid: " + name);
                return;
            }
            Scene scene = loaded[i];
            loaded.RemoveAt(i);
            foreach (var go in scene.GetRootGameObjects())
                Engine.DestroyNow(go);
            // Unloading the only loaded scene goes ahead here and leaves the active scene invalid;
            // Unity refuses to unload the last loaded scene.
            if (active == scene)
                active = loaded.Count > 0 ? loaded[0] : default;
        }

        static void Load(Op op)
        {
            if (op.mode == LoadSceneMode.Single)
            {
                foreach (var go in Engine.Objects.ToArray())
                    if (go.transform.parent == null && go.sceneOf != DontDestroy)
                        Engine.DestroyNow(go);
                loaded.Clear();
            }
            var scene = new Scene(++lastHandle, op.name, op.index);
            loaded.Add(scene);
            if (op.mode == LoadSceneMode.Single)
                active = scene;
            Engine.Loading = scene;
            if (sceneLoaded != null)
                foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                {
                    try { handler(scene, op.mode.Value); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            Engine.Loading = default;
            Engine.FlushDeferred();
        }

        internal static void Reset()
        {
            loaded.Clear();
            ops.Clear();
            active = default;
            sceneLoaded = null;
        }
    }
}
