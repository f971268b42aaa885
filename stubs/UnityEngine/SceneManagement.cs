// Stand-in for UnityEngine.SceneManagement over the scenes the host registers (Host.RegisterScene), and AsyncOperation.

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal SceneManagement.LoadSceneMode mode;
        internal bool unload;
        internal float elapsed;
        public float progress { get; internal set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;
        internal void Finish() { progress = 1; isDone = true; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string n;
        internal Scene(string name) { n = name; }
        public string name => n;
        public bool isLoaded => n != null && Engine.loaded.Contains(n);
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.active);
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// Unlike LoadSceneAsync here and Unity's LoadScene, this queues an unregistered scene name
        /// without logging an error at the call.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.ops.Add(new AsyncOperation { scene = sceneName, mode = mode, progress = 0.9f });
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Engine.builders.ContainsKey(sceneName)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered."); return null; }
            var op = new AsyncOperation { scene = sceneName, mode = mode };
            Engine.ops.Add(op);
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (!Engine.loaded.Contains(sceneName)) { Debug.LogError("Scene to unload is invalid"); return null; }
            var op = new AsyncOperation { scene = sceneName, unload = true };
            Engine.ops.Add(op);
            return op;
        }
    }
}
