// Stand-in for the Unity engine: scene loading (the host builds scenes via EngineLoop.SceneBuilder).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // At the end of the frame the current scene's objects (not the DontDestroyOnLoad ones) are
        // destroyed and the scene is built.
        public static void LoadScene(int sceneBuildIndex) { EngineLoop.LoadScene(sceneBuildIndex); }

        public static Scene GetActiveScene() { return new Scene { buildIndex = EngineLoop.s_ActiveScene }; }
    }
}
