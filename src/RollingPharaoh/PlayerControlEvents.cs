/*
 * Turns UI triggers into roll input in one fixed direction. The bool overload matches the
 * true/false pattern that LongPressButton's onTrigger sends: a first press always sends input, and
 * repeats send it only while the active player is not rolling.
 */
namespace Dalrero.RollingPharaoh
{
    using UnityEngine;

    public class PlayerControlEvents : MonoBehaviour
    {
        [SerializeField]
        private RollDirection rollDirection;

        public void PlayerInput()
        {
            PlayerController.SetInput(rollDirection, false, false);
        }

        public void PlayerInput(bool isFirstTrigger)
        {
            if (isFirstTrigger || !PlayerController.Active.IsRolling)
            {
                PlayerInput();
            }
        }
    }
}
