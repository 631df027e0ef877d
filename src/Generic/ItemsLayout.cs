/*
 * Places a row of item transforms along an axis through centerTran according to a scroll value,
 * with item i sitting at value i * oneDivDis. Items near the value are spread further apart and
 * drawn larger, and items past disappearDis are deactivated. The nearest visible item becomes
 * CurIndex, and its changes reach subclasses through OnIndexChanged. On enable, the scroll value
 * is set to the stop chosen by GetDefaultIndex.
 */
using UnityEngine;

namespace Dalrero.Generic
{
    public class ItemsLayout : MonoBehaviour
    {
        [HeaderAttribute("Items Layout")]
        [SerializeField] AlbevoScrollRect scrollRect;
        [SerializeField] Transform centerTran;
        [SerializeField] float oneDivDis = 100f;
        [SerializeField] float scaleByDistance = 100f;
        [SerializeField] float disappearDis = 600f;
        [SerializeField] float awayRate = 10000f;

        [SerializeField] protected Transform[] itemTrans;

        /// <summary>
        /// Opposite to the scroll axis, so items follow the pointer as a drag raises the value.
        /// </summary>
        public Vector3 PositiveDir { get { return -scrollRect.PositiveDir; } }

        int itemNum { get { return itemTrans.Length; } }

        public Transform ActiveItemTran { get { return itemTrans[CurIndex]; } }

        /// <summary>
        /// Starts at -1 so the first layout always reports an index, even 0; the getter clamps into
        /// the array range.
        /// </summary>
        int curIndex = -1;
        public int CurIndex
        {
            get
            {
                return Mathf.Clamp(curIndex, 0, itemTrans.Length - 1);
            }
            set
            {
                if (curIndex != value)
                {
                    curIndex = value;
                    OnIndexChanged(CurIndex);
                }
            }
        }

        void OnEnable()
        {
            var index = GetDefaultIndex();
            scrollRect.CurValue = index * oneDivDis;
        }

        public void MoveTo(float targetValue)
        {
            ChangeItemsScale(centerTran.position, targetValue);
        }

        void ChangeItemsScale(Vector3 centerPoint, float targetValue)
        {
            var itemNum = this.itemNum;
            var dir = PositiveDir;

            float curMinDis = float.MaxValue;
            // Stays 0 if every item is hidden.
            int closestIndex = 0;
            for (int i = 0; i < itemNum; i++)
            {
                float localValue = i * oneDivDis;
                float valueDis = localValue - targetValue;
                // Pushes nearby items apart: with awayRate 10000, a value gap of 10 becomes about
                // 19.9 and a gap of 100 becomes 150, while large gaps stay almost unchanged.
                var awayDis = valueDis + valueDis * awayRate / (valueDis * valueDis + awayRate);
                var absDis = Mathf.Abs(awayDis);
                var item = itemTrans[i];
                if (absDis > disappearDis)
                {
                    item.gameObject.SetActive(false);
                }
                else
                {
                    item.gameObject.SetActive(true);
                    // Scale is 1 at the centre and 0.5 at one scaleByDistance away; with the
                    // default of 100, a distance of 150 gives 0.4.
                    var scale = scaleByDistance / (absDis + scaleByDistance);
                    item.localScale = new Vector3(scale, scale, scale);
                    item.position = centerTran.position + dir * awayDis;
                    if (absDis < curMinDis)
                    {
                        curMinDis = absDis;
                        closestIndex = i;
                    }
                }
            }
            CurIndex = closestIndex;
        }

        public virtual void InstItems(Transform[] trans)
        {
            itemTrans = trans;
        }

        protected virtual int GetDefaultIndex()
        {
            return 0;
        }

        protected virtual void OnIndexChanged(int index)
        { }
    }
}
