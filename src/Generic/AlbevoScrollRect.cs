/*
 * Turns pointer drags into one float value that moves along one axis of this object. Drags past
 * the min and max stretch like a rubber band, releasing flings the value with momentum, and the
 * value then eases to the nearest of divNum evenly spaced stops. A press stops any running motion,
 * and each drag event sets the value from the drag start. Releasing either flings (when canScroll)
 * or snaps, and a click with no drag snaps. The fling coroutine hands over to the snap coroutine
 * once its speed falls to divideSpeed, and the isScrolling and isDividing flags keep the two from
 * running at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dalrero.Generic;

namespace Dalrero.Generic
{
    public class AlbevoScrollRect : MonoBehaviour,
    IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerClickHandler
    {
        [SerializeField] Scrollbar.Direction direction;
        public Scrollbar.Direction Direction { get { return direction; } }
        public Vector3 PositiveDir { get { return GetPositiveDirection(direction); } }
        /// <summary>
        /// Drags may go past these bounds but are shrunk by overflowRate, and the snap always pulls
        /// the value back inside them.
        /// </summary>
        [SerializeField] float minValue;
        [SerializeField] float maxValue;
        /// <summary>
        /// Number of snap stops spread evenly from minValue to maxValue, both ends included.
        /// </summary>
        [SerializeField] int divNum = 1;
        /// <summary>
        /// Scales how far a drag goes past a bound, and also cuts the fling speed on each frame
        /// spent out of bounds; 0 holds the value at the bound and 1 gives no resistance.
        /// </summary>
        [SerializeField, Range(0, 1)] float overflowRate;

        /// <summary>
        /// Fling deceleration in value units per second, applied each frame through MoveTowards.
        /// </summary>
        [SerializeField] float drag = 1f;
        [SerializeField] bool canScroll = true;
        /// <summary>
        /// Used twice: a fling ends once its speed falls to this value, and it is the lerp rate of
        /// the snap.
        /// </summary>
        [SerializeField] float divideSpeed = 3f;

        [SerializeField] float curValue;
        public float CurValue
        {
            get { return curValue; }
            set
            {
                // Listeners are notified only on a real change, so setting an equal value fires
                // nothing.
                if (curValue != value)
                {
                    curValue = value;
                    OnValueChanged.Invoke(curValue);
                }
            }
        }

        [SerializeField] Scrollbar.ScrollEvent onValueChanged;
        public Scrollbar.ScrollEvent OnValueChanged { get { return onValueChanged ?? (onValueChanged = new Scrollbar.ScrollEvent()); } }


        /// <summary>
        /// The value is recomputed from beginDragPos and beginDragValue on every drag event, while
        /// lastValueChanged and lastValueChangedTime keep the last step and its time for the fling
        /// speed.
        /// </summary>
        Vector3 beginDragPos = Vector3.zero;
        float beginDragValue;
        float lastValueChangedTime;
        float lastValueChanged;
        bool isScrolling, isDividing, isBeginDrag;
        /// <summary>
        /// With min 0, max 400 and divNum 5 each stop is 100 apart; with divNum at most 1 the step
        /// is the whole range.
        /// </summary>
        float OneDivValue { get { return divNum <= 1 ? maxValue - minValue : (maxValue - minValue) / (divNum - 1); } }

        protected virtual void Start()
        {
            // Pushes the serialized start value to listeners once, because it never went through
            // CurValue.
            onValueChanged.Invoke(curValue);
        }

        #region IDragHandler and so on
        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            // A press cancels any fling or snap in progress and clears isBeginDrag, so a click
            // that never becomes a drag is handled by OnPointerClick.
            StopAllCoroutines();
            isScrolling = false;
            isDividing = false;
            isBeginDrag = false;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            beginDragPos = GetWorldPos(eventData);
            beginDragValue = curValue;
            lastValueChanged = 0;
            lastValueChangedTime = Time.realtimeSinceStartup;
            isBeginDrag = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector3 pointerPos = GetWorldPos(eventData);
            Vector3 dragDir = pointerPos - beginDragPos;
            float valueMove = GetValueChanged(dragDir);
            // This is absolute, not incremental: a 30-unit pointer move along the positive
            // direction from a start value of 100 gives 130 before limiting.
            var targetValue = GetLimitedValue(beginDragValue + valueMove);
            // Records this event's step so OnEndDrag can turn it into a fling speed.
            lastValueChanged = targetValue - curValue;
            lastValueChangedTime = Time.realtimeSinceStartup;
            CurValue = targetValue;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isBeginDrag)
            {
                StartCoroutine(Dividing());
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (canScroll && !isScrolling)
            {
                // Fling speed is the last drag step divided by the time since it: a 5-unit step
                // 0.05 s before release gives 100 units per second.
                StartCoroutine(Scrolling(lastValueChanged / (Time.realtimeSinceStartup - lastValueChangedTime)));
            }
            else if (!isScrolling && !isDividing)
            {
                StartCoroutine(Dividing());
            }
            isBeginDrag = false;
        }
        #endregion

        IEnumerator Scrolling(float startSpeed)
        {
            if (isScrolling) yield break;
            isScrolling = true;
            // Keeps the sign of startSpeed with the size of divideSpeed, so the speed decays
            // toward the snap threshold without reversing.
            float targetSpeed = startSpeed * divideSpeed >= 0 ? divideSpeed : -divideSpeed;
            float curSpeed = startSpeed;
            // Example: with a start of 500, drag 200 and divideSpeed 3, the speed drops by 200 per
            // second and hands over after about 2.5 s. A start speed already at or below
            // divideSpeed goes straight to the snap.
            while (Mathf.Abs(curSpeed) > Mathf.Abs(divideSpeed))
            {
                CurValue += curSpeed * Time.unscaledDeltaTime;
                curSpeed = MoveTowards(curSpeed, targetSpeed, drag * Time.unscaledDeltaTime);
                yield return null;
                // The value is not limited here; instead the speed is cut by overflowRate on every
                // frame past a bound, so an overshooting fling dies quickly.
                if (curValue < minValue || curValue > maxValue)
                {
                    curSpeed *= overflowRate;
                }
            }
            // Cleared before Dividing starts, because Dividing exits at once while isScrolling is
            // set.
            isScrolling = false;
            yield return Dividing();
        }

        IEnumerator Dividing()
        {
            if (isDividing || isScrolling) yield break;
            isDividing = true;
            float targetValue = GetDivideTarget();
            float curSpeed = divideSpeed;
            // The snap stops within a thousandth of a stop, e.g. 0.1 for stops 100 apart, then
            // lands exactly on the target.
            float epsilon = OneDivValue / 1000f;
            while (Mathf.Abs(targetValue - curValue) > epsilon)
            {
                // This ease depends on frame rate: with divideSpeed 3 at 60 fps, each frame closes
                // about 5% of the remaining gap.
                CurValue = Mathf.Lerp(curValue, targetValue, curSpeed * Time.unscaledDeltaTime);
                yield return null;
            }
            CurValue = targetValue;
            isDividing = false;
        }


        Vector3 GetWorldPos(PointerEventData eventData)
        {
            Vector3 pointerPos = eventData.position;
            // Uses the main camera when the event carries no press camera.
            Camera cam = eventData.pressEventCamera ?? Camera.main;
            return cam.ScreenToWorldPoint(new Vector3(pointerPos.x, pointerPos.y));

        }
        float GetValueChanged(Vector3 dragDir)
        {
            Vector3 targetDir = GetPositiveDirection(direction);
            // Projects the world-space drag onto the axis, so value units are world units and
            // sideways motion is ignored.
            return Vector3.Dot(dragDir, targetDir);
        }
        float GetLimitedValue(float targetValue)
        {
            if (targetValue < minValue)
            {
                // Rubber band: with min 0 and overflowRate 0.2, a raw value of -50 becomes -10.
                targetValue = minValue + (targetValue - minValue) * overflowRate;
            }
            else if (targetValue > maxValue)
            {
                targetValue = maxValue + (targetValue - maxValue) * overflowRate;
            }
            return targetValue;
        }

        float GetDivideTarget()
        {
            var onePageValue = OneDivValue;
            // Picks the nearest stop and clamps it to the ends: with min 0, max 400 and divNum 5,
            // a value of 230 snaps to 200 and 460 snaps to 400.
            var index = Mathf.RoundToInt((curValue - minValue) / onePageValue);
            index = Mathf.Clamp(index, 0, divNum - 1);
            return onePageValue * index + minValue;
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            // Steps by at most |maxDelta| without passing the target: current 10, target 3 and
            // maxDelta 2 give 8.
            maxDelta = Mathf.Abs(maxDelta);
            if (target >= current)
            {
                return Mathf.Clamp(current + maxDelta, current, target);
            }
            return Mathf.Clamp(current - maxDelta, target, current);
        }

        public Vector3 GetPositiveDirection(Scrollbar.Direction dir)
        {
            // The axes follow the object's rotation; a direction not listed gives zero, so drags
            // then change nothing.
            switch (dir)
            {
                case Scrollbar.Direction.LeftToRight:
                    return transform.right;
                case Scrollbar.Direction.RightToLeft:
                    return -transform.right;
                case Scrollbar.Direction.BottomToTop:
                    return transform.up;
                case Scrollbar.Direction.TopToBottom:
                    return -transform.up;
            };
            return Vector3.zero;
        }
    }
}
