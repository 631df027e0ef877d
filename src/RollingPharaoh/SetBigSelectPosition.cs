/*
 * On enable, scrolls the stage content sideways to the preset X for the stage that holds the last
 * level.
 */
namespace Dalrero.RollingPharaoh
{
    using UnityEngine;

    public class SetBigSelectPosition : MonoBehaviour
    {
        [SerializeField]
        private RectTransform stageContent;

        [SerializeField]
        private float[] stageXPosition;

        void OnEnable()
        {
            int stage = StageManager.LevelToStage(ClassicalModeOrder.GetLastLevel());
            Debug.Log("max stage = " + stage);
            // The index is clamped to the array, so stage 5 with 3 positions uses index 2, the
            // last one.
            int targetIndex = Mathf.Clamp(stage - 1, 0, stageXPosition.Length - 1);
            float targetX = stageXPosition[targetIndex];
            Vector2 curAnchoredPos = stageContent.anchoredPosition;
            
            stageContent.anchoredPosition = new Vector2(targetX, curAnchoredPos.y);
        }
    }
}
