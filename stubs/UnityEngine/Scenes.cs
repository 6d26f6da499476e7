// Stand-in for UnityEngine.SceneManagement: scenes are the builders registered with EngineHost.RegisterScene.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Carries only name and buildIndex, unlike Unity's Scene struct.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineHost.ActiveScene, buildIndex = EngineHost.ActiveSceneIndex };
        }

        public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }
    }
}
