// Stand-in for the Unity engine: SceneManager over the scenes the host registers by name and build index.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;

        internal Scene(int handle)
        {
            this.handle = handle;
        }

        private SceneManager.SceneData Data
        {
            get { return SceneManager.DataOf(handle); }
        }

        public string name { get { return Data == null ? null : Data.Name; } }
        public int buildIndex { get { return Data == null ? -1 : Data.BuildIndex; } }
        public bool isLoaded { get { return Data != null && Data.Loaded; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        public bool IsValid()
        {
            return Data != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.RootsOf(this);
        }

        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object other) { return other is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        internal class SceneData
        {
            public int Handle;
            public string Name;
            public int BuildIndex;
            public bool Loaded;
        }

        private class BuildEntry
        {
            public string Name;
            public int BuildIndex;
            public Action Build;
        }

        private static readonly List<BuildEntry> buildSettings = new List<BuildEntry>();
        private static readonly List<SceneData> scenes = new List<SceneData>();
        private static readonly Dictionary<int, SceneData> known = new Dictionary<int, SceneData>();
        private static readonly List<Action> pending = new List<Action>();
        private static int nextHandle = 1;
        private static SceneData active;
        private static SceneData dontDestroy;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        /// <summary>Registers a scene as the build settings would list it; the builder makes its objects.</summary>
        public static void Register(string name, int buildIndex, Action build)
        {
            buildSettings.RemoveAll(e => e.Name == name || e.BuildIndex == buildIndex);
            buildSettings.Add(new BuildEntry { Name = name, BuildIndex = buildIndex, Build = build });
        }

        internal static void ResetScenes()
        {
            buildSettings.Clear();
            scenes.Clear();
            known.Clear();
            pending.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            dontDestroy = new SceneData { Handle = -1, Name = "DontDestroyOnLoad", BuildIndex = -1, Loaded = true };
            active = new SceneData { Handle = nextHandle++, Name = "Untitled", BuildIndex = -1, Loaded = true };
            scenes.Add(active);
            known[active.Handle] = active;
        }

        static SceneManager()
        {
            ResetScenes();
        }

        internal static Scene DontDestroyOnLoadScene
        {
            get { return new Scene(dontDestroy.Handle); }
        }

        internal static SceneData DataOf(int handle)
        {
            if (dontDestroy != null && handle == dontDestroy.Handle) return dontDestroy;
            SceneData data;
            return known.TryGetValue(handle, out data) ? data : null;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(active.Handle);
        }

        public static Scene GetSceneByName(string name)
        {
            SceneData data = scenes.FirstOrDefault(s => s.Name == name);
            return new Scene(data == null ? 0 : data.Handle);
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            SceneData data = scenes.FirstOrDefault(s => s.BuildIndex == buildIndex);
            return new Scene(data == null ? 0 : data.Handle);
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return QueueLoad(buildSettings.FirstOrDefault(e => e.Name == sceneName), sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            return QueueLoad(buildSettings.FirstOrDefault(e => e.BuildIndex == sceneBuildIndex), "build index " + sceneBuildIndex, mode);
        }

        private static AsyncOperation QueueLoad(BuildEntry entry, string what, LoadSceneMode mode)
        {
            if (entry == null)
            {
                Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            pending.Add(() => Load(entry, mode, op));
            return op;
        }

        private static void Load(BuildEntry entry, LoadSceneMode mode, AsyncOperation op)
        {
            if (!op.allowSceneActivation)
            {
                pending.Add(() => Load(entry, mode, op));
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in scenes.ToArray())
                {
                    UnloadNow(old);
                }
            }
            SceneData data = new SceneData { Handle = nextHandle++, Name = entry.Name, BuildIndex = entry.BuildIndex };
            scenes.Add(data);
            known[data.Handle] = data;
            if (mode == LoadSceneMode.Single || scenes.Count == 1) active = data;
            Engine.BuildScene(new Scene(data.Handle), entry.Build);
            data.Loaded = true;
            sceneLoaded?.Invoke(new Scene(data.Handle), mode);
            op.Complete();
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return QueueUnload(scenes.FirstOrDefault(s => s.Name == sceneName));
        }

        private static AsyncOperation QueueUnload(SceneData data)
        {
            // When this scene is the only one loaded, it is still queued for unloading here, while
            // Unity refuses to unload the last loaded scene and returns null.
            if (data == null || data == dontDestroy) return null;
            AsyncOperation op = new AsyncOperation();
            pending.Add(() =>
            {
                UnloadNow(data);
                op.Complete();
            });
            return op;
        }

        private static void UnloadNow(SceneData data)
        {
            if (!scenes.Contains(data)) return;
            Scene scene = new Scene(data.Handle);
            Engine.DestroyScene(scene);
            scenes.Remove(data);
            data.Loaded = false;
            if (active == data && scenes.Count > 0) active = scenes[0];
            sceneUnloaded?.Invoke(scene);
        }

        internal static void ProcessPendingOperations()
        {
            Action[] now = pending.ToArray();
            pending.Clear();
            foreach (Action a in now) a();
        }
    }
}
