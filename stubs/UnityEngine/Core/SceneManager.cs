// Stand-in for UnityEngine.SceneManagement (the Unity engine is not available here): the build's
// scene list and what each scene holds are registered by the driver; loading destroys what is not
// DontDestroyOnLoad, builds the scene, makes it active and raises sceneLoaded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The driver registers each scene's name and build action. LoadScene and LoadSceneAsync only
    /// queue the index. DoPendingLoads later runs LoadNow for each queued load whose operation
    /// allows activation; LoadNow destroys the roots not kept by DontDestroyOnLoad, builds the
    /// scene and raises the events. Only one scene is ever loaded, because the LoadSceneMode
    /// arguments are ignored: an Additive load replaces the scene as Single does, unlike Unity,
    /// which adds it alongside.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int index; internal string sceneName;
        public string name { get { return sceneName; } }
        public int buildIndex { get { return index; } }
        public bool isLoaded { get { return sceneName != null; } }
        public bool IsValid() { return sceneName != null; }
        public GameObject[] GetRootGameObjects() { return Engine.Roots().Where(g => !g.dontDestroy).ToArray(); }
        public static bool operator ==(Scene a, Scene b) { return a.index == b.index && a.sceneName == b.sceneName; }
        public static bool operator !=(Scene a, Scene b) { return !(a == b); }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return index; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        static Scene active = new Scene { index = -1, sceneName = null };
        static readonly List<(int index, AsyncOperation op)> pending = new List<(int, AsyncOperation)>();
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityEngine.Events.UnityAction<Scene> sceneUnloaded;
        public static event UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;
        public static int sceneCountInBuildSettings { get { return buildList.Count; } }
        public static int sceneCount { get { return active.IsValid() ? 1 : 0; } }

        internal static void Reset() { buildList.Clear(); pending.Clear(); active = new Scene { index = -1 }; sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }

        // The driver's part: the build's scene list, in build order, with what each scene holds.
        public static void RegisterScene(string name, Action build) { buildList.Add((name, build)); }
        // Builds a scene of the list as the player starts it (the first scene of the build).
        public static void StartScene(int index) { LoadNow(index); }

        public static Scene GetActiveScene() { return active; }
        public static Scene GetSceneByBuildIndex(int index) { return index >= 0 && index < buildList.Count ? new Scene { index = index, sceneName = buildList[index].name } : new Scene { index = -1 }; }
        public static Scene GetSceneAt(int index) { return active; }
        public static bool SetActiveScene(Scene scene) { return scene == active; }

        static int IndexOf(string name)
        {
            int i = buildList.FindIndex(s => s.name == name || s.name.EndsWith("/" + name));
            if (i < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }
        public static void LoadScene(string sceneName) { LoadScene(IndexOf(sceneName)); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(IndexOf(sceneName)); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(sceneBuildIndex); }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildList.Count) throw new ArgumentException("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
            var op = new AsyncOperation();
            pending.Add((sceneBuildIndex, op));
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(IndexOf(sceneName)); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(IndexOf(sceneName)); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            pending.Add((sceneBuildIndex, op));
            return op;
        }
        /// <summary>
        /// Unloads nothing and completes at once, unlike Unity, which removes the scene's objects.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName) { var op = new AsyncOperation(); op.Complete(); return op; }
        public static AsyncOperation UnloadSceneAsync(int index) { var op = new AsyncOperation(); op.Complete(); return op; }

        internal static void DoPendingLoads()
        {
            foreach (var p in pending.ToList())
            {
                if (!p.op.allowSceneActivation) continue;
                pending.Remove(p);
                LoadNow(p.index);
                p.op.Complete();
            }
        }

        static void LoadNow(int index)
        {
            Scene old = active;
            foreach (GameObject go in Engine.Roots().Where(g => !g.dontDestroy).ToList()) Engine.DestroyNow(go);
            if (old.IsValid()) sceneUnloaded?.Invoke(old);
            active = new Scene { index = index, sceneName = buildList[index].name };
            Time.levelLoadTime = Time.time;
            Debug.Log("Scene loaded: " + active.name);
            buildList[index].build?.Invoke();
            activeSceneChanged?.Invoke(old, active);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            Engine.SendToAll("OnLevelWasLoaded", index);
        }
    }
}
