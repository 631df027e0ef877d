// Stand-in for Unity's UnityEngine.UI components (engine not available here); they hold values, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // Fades only what is drawn; the colour is left as it is, as in Unity.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }
    }

    public class Image : Graphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = "";

        [SerializeField]
        private Font m_Font;

        [SerializeField]
        private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // What a click needs in Unity: the component enabled on an active object, and interactable.
        internal bool Usable()
        {
            // Unity also requires every parent CanvasGroup to allow interaction, while this stub
            // checks only the component's own flag.
            return isActiveAndEnabled && m_Interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Unity's Button first ignores clicks other than the left button, while this stub
            // reads nothing from eventData, so every click counts.
            if (Usable())
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        /// <summary>
        /// Setting a new value tells the onValueChanged listeners.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// Unity's Toggle also ignores clicks other than the left button, and in a ToggleGroup that
        /// does not allow switching off it keeps an on toggle on. This stub reads nothing from
        /// eventData and has no group.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable())
            {
                isOn = !isOn;
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom
        }

        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_Value;

        [SerializeField]
        private ScrollEvent m_OnValueChanged = new ScrollEvent();

        /// <summary>
        /// Setting a new value tells the onValueChanged listeners.
        /// </summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                // Unity clamps a scroll bar's value to 0..1 before this comparison, while this
                // stub stores any float, so 1.5 set here reads back as 1.5.
                if (m_Value == value)
                {
                    return;
                }
                m_Value = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        public ScrollEvent onValueChanged { get { return m_OnValueChanged; } }
    }

    public class InputField : Selectable
    {
        public enum ContentType
        {
            IntegerNumber = 2
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = "";

        [SerializeField]
        private ContentType m_ContentType;

        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        /// <summary>
        /// Setting a different text keeps only what the content type allows (an integer field
        /// keeps digits and a leading minus) and tells the onValueChanged listeners, as in Unity.
        /// </summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value)
                {
                    return;
                }
                if (m_ContentType == ContentType.IntegerNumber)
                {
                    string kept = "";
                    foreach (char c in value)
                    {
                        if ((c >= '0' && c <= '9') || (c == '-' && kept.Length == 0))
                        {
                            kept += c;
                        }
                    }
                    value = kept;
                }
                m_Text = value;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public ContentType contentType
        {
            get { return m_ContentType; }
            set { m_ContentType = value; }
        }

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } }

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField]
            private string m_Text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text { get { return m_Text; } }
        }

        [SerializeField]
        private List<OptionData> m_Options = new List<OptionData>();

        [SerializeField]
        private int m_Value;

        // Shows the chosen option's text, as Unity's dropdown does.
        [SerializeField]
        private Text m_CaptionText;

        public List<OptionData> options { get { return m_Options; } }

        /// <summary>
        /// Index of the chosen option, kept within the options; unchanged while there are none.
        /// </summary>
        public int value
        {
            get { return m_Value; }
            // Unity's dropdown also invokes its onValueChanged with the new index, while this stub
            // has no such event, so a change shows only in the caption.
            set
            {
                if (m_Options.Count > 0)
                {
                    m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                    RefreshShownValue();
                }
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
            {
                m_Options.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        private void RefreshShownValue()
        {
            // With no options Unity sets the caption to an empty text, while this stub leaves the
            // caption as it was.
            if (m_CaptionText != null && m_Options.Count > 0)
            {
                m_CaptionText.text = m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text;
            }
        }
    }

    /// <summary>
    /// Reports its scrollbars' values as (horizontal, vertical) through onValueChanged whenever
    /// one of them changes while the scroll view is enabled.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private Scrollbar m_HorizontalScrollbar;

        [SerializeField]
        private Scrollbar m_VerticalScrollbar;

        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private bool listening;

        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } }

        public Scrollbar horizontalScrollbar { get { return m_HorizontalScrollbar; } }

        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } }

        private void OnEnable()
        {
            if (listening)
            {
                return;
            }
            listening = true;
            if (m_HorizontalScrollbar != null)
            {
                m_HorizontalScrollbar.onValueChanged.AddListener(OnScrollbarMoved);
            }
            if (m_VerticalScrollbar != null)
            {
                m_VerticalScrollbar.onValueChanged.AddListener(OnScrollbarMoved);
            }
        }

        private void OnScrollbarMoved(float value)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            float x = m_HorizontalScrollbar != null ? m_HorizontalScrollbar.value : 0f;
            float y = m_VerticalScrollbar != null ? m_VerticalScrollbar.value : 0f;
            m_OnValueChanged.Invoke(new Vector2(x, y));
        }
    }

    /// <summary>
    /// Holds the grid's cell size and spacing; children are not laid out (nothing is drawn).
    /// </summary>
    public class GridLayoutGroup : UIBehaviour
    {
        [SerializeField]
        private Vector2 m_CellSize = new Vector2(100f, 100f);

        [SerializeField]
        private Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize { get { return m_CellSize; } }

        public Vector2 spacing { get { return m_Spacing; } }
    }
}
