/*
 * Mirrors this object's active state onto linked GameObjects: enabling activates sameActiveObjs
 * and deactivates antiActiveObjs, disabling does the opposite.
 */
using UnityEngine;
using System;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// 当自己激活时，让同步物体激活，反步物体不激活；
    /// 反步物体激活时，让自己不激活。
    /// </summary>
    public class ActiveLinkObjects : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] sameActiveObjs;
        [SerializeField]
        private GameObject[] antiActiveObjs;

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
            // Null entries, including destroyed objects under Unity's == overload, are skipped
            // rather than throwing.
            Array.ForEach(sameActiveObjs, item => { if (item != null) item.SetActive(selfActive); });
            Array.ForEach(antiActiveObjs, item => { if (item != null) item.SetActive(!selfActive); });
        }
    }
}
