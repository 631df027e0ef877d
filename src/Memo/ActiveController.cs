/*
 * Makes objects that share one group tag mutually exclusive: each controller registers with
 * ActiveControllerGroup when it first wakes, and on every enable asks the group to notify the
 * other members, which deactivate themselves if isDisableSelf allows it.
 */
using UnityEngine;

namespace Memo
{
	public class ActiveController : MonoBehaviour
	{
        /// <summary>
        /// Any GameObject reference serves as the group key; controllers pointing at the same
        /// object form one group.
        /// </summary>
        [SerializeField]
        private GameObject groupTag;
        /// <summary>
        /// 当自己enable时是否让同组的其他物体disable
        /// </summary>
        [SerializeField]
        [Tooltip("当自己enable时是否让同组的其他物体disable")]
        private bool isDisableOther = true;
        /// <summary>
        /// 当同组的其他物体enable时是否让自己disable
        /// </summary>
        [SerializeField]
        [Tooltip("当同组的其他物体enable时是否让自己disable")]
        private bool isDisableSelf = true;

        public GameObject GroupTag
        {
            get { return groupTag; }
        }
        void Awake()
        {
            ActiveControllerGroup.AddController(this);
        }
        void OnEnable()
        {
            if (isDisableOther)
            {
                ActiveControllerGroup.SetOtherDisable(this);
            }
        }
        public void OnOtherEnable()
        {
            if (isDisableSelf)
            {
                gameObject.SetActive(false);
            }
        }
	}
}
