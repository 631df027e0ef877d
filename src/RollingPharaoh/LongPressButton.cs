/*
 * Reports press-and-hold through onTrigger. It sends true once on pointer down, then false on
 * every OnGUI call while the press lasts and the pointer is over this element, once 0.2 s of
 * unscaled time have passed. The down state and press time are static and shared by every
 * LongPressButton, while the entered state belongs to each instance.
 */
namespace Dalrero.RollingPharaoh
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    public class LongPressButton : UIBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        public const float FirstTriggerTime = 0.2f;

        /// <summary>
        /// Static, so a press on any instance sets the shared press time and down flag; each
        /// instance repeats only if its own isEnter is also true.
        /// </summary>
        protected static float downTime;
        protected static bool isDown = false;

        public static bool IsDown
        {
            get { return isDown; }
            private set
            {
                isDown = value;
                if (value)
                {
                    // Only a press records the time; releasing leaves downTime as it was.
                    downTime = Time.unscaledTime;
                }
            }
        }

        protected bool isEnter;

        public bool IsEnter
        {
            get { return isEnter; }
            private set { isEnter = value; }
        }

        [SerializeField]
        private LostEvents.BoolEvent onTrigger;
        
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            IsEnter = true;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            IsDown = true;
            onTrigger.Invoke(true);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            IsDown = false;
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            IsEnter = false;
        }

        protected virtual void OnGUI()
        {
            // OnGUI can run several times per frame, once per GUI event, so repeats are not
            // limited to one per frame.
            if (isDown && isEnter && Time.unscaledTime >= downTime + FirstTriggerTime)
            {
                onTrigger.Invoke(false);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Every instance's Awake clears the shared flag, so one waking up ends a press that is
            // in progress on another.
            IsDown = false;
        }
    }
}
