/*
 * Fires onTimeMax after maxTime seconds in which the touch count has not changed. Any change
 * resets the timer and fires onKeyDown. While pauseWhileUseHint is set and HintManager.HasUseHint
 * is true, the timer is frozen. After firing, the component either restarts the count or disables
 * itself, depending on isLoop.
 */
using UnityEngine;
using UnityEngine.Events;
namespace Dalrero.RollingPharaoh
{
    public class NoInputEvent : MonoBehaviour
    {
        [SerializeField] private float maxTime = 15;
        [SerializeField] private bool isLoop;
        [SerializeField] private bool pauseWhileUseHint = true;
        [SerializeField] private UnityEvent onTimeMax;
        [SerializeField] private UnityEvent onKeyDown;
        private float timer;
        private int touchCount;
        void Update()
        {
            // Only a change in the number of touches counts as input, so a finger going down and a
            // finger lifting both reset the timer. Keys and the mouse are not read.
            var isKeyDown = touchCount != Input.touchCount;
            touchCount = Input.touchCount;
            if (isKeyDown)
            {
                timer = 0;
                onKeyDown.Invoke();
                return;
            }
            if (pauseWhileUseHint && HintManager.HasUseHint)
            {
                return;
            }
            timer += Time.deltaTime;
            // The test is strictly greater than, so with maxTime 15 the event fires on the first
            // frame after more than 15 idle seconds.
            if (timer > maxTime)
            {
                timer = 0;
                if (onTimeMax != null)
                {
                    onTimeMax.Invoke();
                }
                if (!isLoop)
                {
                    // Disabling stops Update. Re-enabling resumes from a zero timer.
                    enabled = false;
                }
            }
        }
    }
}
