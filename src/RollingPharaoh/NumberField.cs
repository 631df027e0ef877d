/*
 * Integer input field with minus and plus buttons that keeps its value within minValue..maxValue.
 * Value parses the text and clamps it, falling back to minValue when the text is not a number.
 * Setting Value writes the clamped number back into the field. Start adds a change listener that
 * writes the clamped value back, so a typed out-of-range number snaps to the limit.
 */
namespace Dalrero.RollingPharaoh
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class NumberField : MonoBehaviour
    {
        [SerializeField]
        private InputField inputField;

        [SerializeField]
        private Button subtractButton;

        [SerializeField]
        private Button plusButton;

        [SerializeField]
        private int minValue;

        [SerializeField]
        private int maxValue = 10000;

        public int Value
        {
            get
            {
                int result;
                if (Int32.TryParse(inputField.text, out result))
                {
                    return Mathf.Clamp(result, minValue, maxValue);
                }
                // Empty text or a lone "-" does not parse and reads as minValue.
                return minValue;
            }
            set
            {
                inputField.text = Mathf.Clamp(value, minValue, maxValue).ToString();
            }
        }

        void Start()
        {
            if (inputField == null)
            {
                inputField = GetComponent<InputField>();
            }

            AddOnChangedListener((i) =>
            {
                // Typing 12000 with maxValue 10000 rewrites the field to "10000".
                Value = i;
            });

            subtractButton.onClick.AddListener(Subtract);
            plusButton.onClick.AddListener(Plus);
            inputField.contentType = InputField.ContentType.IntegerNumber;
        }

        public void Subtract()
        {
            // At minValue 0 this computes -1, which the setter clamps back to 0.
            Value -= 1;
        }

        public void Plus()
        {
            Value += 1;
        }

        public void AddOnChangedListener(Action<int> onValueChanged)
        {
            inputField.onValueChanged.AddListener((s) =>
            {
                // Ignores the raw string and passes listeners the parsed, clamped Value.
                onValueChanged(Value);
            });
        }
    }
}
