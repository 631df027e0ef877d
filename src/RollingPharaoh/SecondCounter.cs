/*
 * Counts from firstValue by countChangeEachSecond once per second of unscaled time and shows the
 * count in a Text. It fires onTrigger and disables itself when the count equals triggerValue. Each
 * enable restarts from firstValue.
 */
namespace Dalrero.RollingPharaoh
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    /// <summary>
    /// 倒计数
    /// </summary>
    public class SecondCounter : MonoBehaviour
    {
        [SerializeField]
        private Text text;

        [SerializeField]
        private int firstValue;

        [SerializeField]
        private int triggerValue;

        [SerializeField]
        private int countChangeEachSecond = -1;

        [SerializeField]
        private UnityEvent onTrigger;

        private int count;
        private float timer;

        private void OnEnable()
        {
            count = firstValue;
            timer = 0;
            if (text == null)
            {
                text = GetComponent<Text>();
            }
            UpdateText();
        }

        private void Update()
        {
            timer += Time.unscaledDeltaTime;
            if (timer >= 1)
            {
                // Subtracting 1 instead of resetting keeps the leftover fraction, so the ticks do
                // not drift; at most one step happens per frame.
                timer -= 1;
                // The trigger needs exact equality: from 10 with a step of -3 the count goes 7, 4,
                // 1, -2 and never triggers at 0.
                count += countChangeEachSecond;
                UpdateText();
                // 达到目标值时触发触发事件
                if (count == triggerValue)
                {
                    onTrigger.Invoke();
                    // Stops Update; enabling the component again resets count and timer in
                    // OnEnable.
                    enabled = false;
                }
            }
        }

        private void UpdateText()
        {
            if (text != null)
            {
                text.text = count.ToString();
            }
        }
    }
}
