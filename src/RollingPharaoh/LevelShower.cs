/*
 * Sets its Text to the current level's stage in Roman numerals and the level's position within
 * that stage.
 */
namespace Dalrero.RollingPharaoh
{
    using Albevo;
    using UnityEngine;
    using UnityEngine.UI;

    public class LevelShower : MonoBehaviour
    {
        [SerializeField]
        private string format = "{0}  -  {1}";

        void Start()
        {
            int level = ClassicalModeOrder.CurLevel;

            // The second number is ((level - 1) % LevelsPerStage) + 1: with 5 levels per stage,
            // level 7 gives 2 and level 10 gives 5.
            GetComponent<Text>().text = string.Format(format, MyMathf.ToRomanNumerals(StageManager.LevelToStage(level)), ((level -1) % StageManager.LevelsPerStage) + 1);
        }
    }
}
