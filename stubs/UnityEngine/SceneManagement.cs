// Stand-in for UnityEngine.SceneManagement: scenes are names with no content of their own. A load
// takes effect at the start of the next frame: what is not DontDestroyOnLoad is destroyed, the
// scene becomes active and sceneLoaded fires.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        private readonly string _name;
        internal Scene(string name) { _name = name; }
        public string name { get { return _name ?? ""; } }
        public bool IsValid() { return _name != null; }
        public GameObject[] GetRootGameObjects() { return EngineLoop.Roots(_name).ToArray(); }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        private static AsyncOperation pendingOp;

        public static Scene GetActiveScene() { return new Scene(EngineLoop.activeScene); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// The mode is ignored here, as in LoadSceneAsync, so an Additive load still destroys the
        /// current scene's objects, while Unity keeps loaded scenes for Additive.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineLoop.pendingScene = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            EngineLoop.pendingScene = sceneName;
            return pendingOp = new AsyncOperation();
        }

        internal static void Switch()
        {
            if (pendingOp != null && !pendingOp.allowSceneActivation) return;
            var name = EngineLoop.pendingScene;
            EngineLoop.pendingScene = null;
            foreach (var root in EngineLoop.Roots(EngineLoop.activeScene)) EngineLoop.DestroyNow(root);
            EngineLoop.activeScene = name;
            var op = pendingOp;
            pendingOp = null;
            op?.Finish();
            sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single);
        }
    }
}
