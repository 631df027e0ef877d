using UnityEngine.SceneManagement;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Loads the game's scenes by their build index: First 0, Select 1, Game 2, Editor 3.
    /// </summary>
    public static class MySceneManager
    {
        public const int SelectScene = 1;
        public const int GameScene = 2;
        public const int EditorScene = 3;

        public static void LoadGameScene()
        {
            SceneManager.LoadScene(GameScene);
        }

        public static void LoadGameSceneAsync()
        {
            SceneManager.LoadSceneAsync(GameScene);
        }

        public static void LoadSelectScene()
        {
            SceneManager.LoadScene(SelectScene);
        }

        public static void LoadEditorScene()
        {
            SceneManager.LoadScene(EditorScene);
        }

        /// <summary>
        /// Loads the active scene again, which rebuilds it from the start.
        /// </summary>
        public static void Reload()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
