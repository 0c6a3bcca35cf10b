// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes built by the host's registered builders.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        /// <summary>Raised after a scene's objects got Awake and OnEnable.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Loads at the end of the frame: destroys all but DontDestroyOnLoad objects, then runs the builder.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pending_scene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.active_scene);
        }

        internal static void RaiseLoaded(string name)
        {
            sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single);
        }
    }
}
