/*
 * Drives two sets of UIActiveCounter objects from this object's own state: on enable it passes
 * true to sameActiveObjs and false to antiActiveObjs, and on disable the reverse.
 */
using UnityEngine;
using System;

namespace Dalrero.RollingPharaoh
{
	public class ActiveLinkCounter : MonoBehaviour
	{
        [SerializeField]
        private UIActiveCounter[] sameActiveObjs;
        [SerializeField]
        private UIActiveCounter[] antiActiveObjs;

        void OnEnable()
        {
            ChangeActive(true);
        }
        void OnDisable()
        {
            ChangeActive(false);
        }
        private void ChangeActive(bool selfActive)
        {
            Array.ForEach(sameActiveObjs, item => item.SetActive(selfActive));
            Array.ForEach(antiActiveObjs, item => item.SetActive(!selfActive));
        }
	}
}
