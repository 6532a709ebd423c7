// Stand-in for UnityEngine.SceneManagement: scene loads happen at the end of the frame; the host builds each scene's objects in sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get { return Engine.BuildScenes.IndexOf(name); } }
        /// <summary>
        /// Always true in this stub, while Unity reports whether the scene has actually finished
        /// loading.
        /// </summary>
        public bool isLoaded { get { return true; } }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        static string activeScene = "";

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

        /// <summary>
        /// Fixed at 1 in this stub, while Unity counts the scenes currently loaded.
        /// </summary>
        public static int sceneCount { get { return 1; } }

        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        /// <summary>
        /// The mode is ignored, so an additive load is requested the same way as a single one;
        /// Unity would keep the scenes already loaded.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestScene(sceneName); }

        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(Engine.BuildScenes[sceneBuildIndex]); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { sceneName = sceneName };
            Engine.AddSceneOperation(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }

        internal static void SetActive(string name) { activeScene = name; }

        internal static void RaiseSceneLoaded()
        {
            Scene scene = GetActiveScene();
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try
                {
                    handler(scene, LoadSceneMode.Single);
                }
                catch (System.Exception e)
                {
                    Engine.Report(e);
                }
            }
        }

        internal static void Reset(string sceneName)
        {
            activeScene = sceneName ?? "";
            sceneLoaded = null;
        }
    }
}
