// Stand-in for the Unity engine: scene loading, done by Engine at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex, string name)
        {
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int buildIndex { get; }
        public string name { get; }
    }

    /// <summary>
    /// Only Single is defined here, while Unity also offers Additive, so sceneLoaded always reports
    /// Single.
    /// </summary>
    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.Load(s => s.buildIndex == sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.Load(s => s.name == sceneName);

        internal static void Loaded(Scene scene)
        {
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            sceneLoaded = null;
        }
    }
}
