/*
 * Level button inside the current stage. Its absolute level is (CurStage - 1) * LevelsPerStage +
 * smallLevel; with 5 levels per stage, stage 2 and smallLevel 3 give level 8. On enable it lights
 * one star object per best star earned, and OpenLevel sets that level as current and loads the
 * game scene.
 */
namespace Dalrero.RollingPharaoh
{
    using UnityEngine;

    public class SmallLevelButton : MonoBehaviour
    {
        [SerializeField]
        private int smallLevel; // 注意这个是1~5的值

        [SerializeField]
        private GameObject starObjsRoot;

        [SerializeField]
        private GameObject[] starObjs;

        public int ThisButtonLevel => (StageManager.CurStage - 1) * StageManager.LevelsPerStage + smallLevel;

        public void OpenLevel()
        {
            ClassicalModeOrder.CurLevel = ThisButtonLevel;

            MySceneManager.LoadGameScene();
        }

        private void OnEnable()
        {
            int level = ThisButtonLevel;
            int stars = UserData.GetBestStar(level);

            starObjsRoot.SetActive(true);
            for (int a = 0; a < starObjs.Length; a++)
            {
                // With 2 best stars and 3 star objects, the first two are shown and the third
                // hidden.
                starObjs[a].SetActive(a < stars);
            }
        }
    }
}
