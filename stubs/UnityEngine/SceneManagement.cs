// Stand-in for Unity's UnityEngine.SceneManagement (engine not available here).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_BuildIndex;

        public int buildIndex
        {
            get { return m_BuildIndex; }
        }
    }

    /// <summary>
    /// Scenes are the builders the host registers (EngineHost.RegisterScene). A load happens at
    /// the end of the current frame: every object not kept with DontDestroyOnLoad is destroyed,
    /// then the scene's builder runs.
    /// </summary>
    public class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { m_BuildIndex = EngineCore.activeScene };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            EngineCore.RequestScene(null, sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            EngineCore.RequestScene(sceneName, -1);
        }

        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            EngineCore.RequestScene(null, sceneBuildIndex);
        }
    }
}
