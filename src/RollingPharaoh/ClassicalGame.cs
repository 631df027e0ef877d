/*
 * On Awake, selects classical mode when no mode is set. Only when the mode is classical does it
 * initialize and start the game, using the current level number as the map name.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class ClassicalGame : MonoBehaviour
    {
        void Awake()
        {
            if (GameController.CurModeType == GameModeType.Empty)
            {
                GameController.CurModeType = GameModeType.Classical;
            }

            if (GameController.CurModeType == GameModeType.Classical)
            {
                GameController.GameInit(ClassicalModeOrder.CurLevel.ToString());
                GameController.GameStart();
            }
        }
    }
}
