/*
 * Keeps a static map from group tag to that group's controllers, which lives for the whole run and
 * is never cleared here. AddController appends to the tag's list, creating it if absent or null.
 * SetOtherDisable first drops destroyed entries, then calls OnOtherEnable on every other member of
 * the caller's group.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Memo
{
    public class ActiveControllerGroup : MonoBehaviour
    {
        /// <summary>
        /// Keyed by the GroupTag reference, so two distinct objects with equal names are separate
        /// groups.
        /// </summary>
        private static Dictionary<GameObject, List<ActiveController>> groupDic =
            new Dictionary<GameObject, List<ActiveController>>();
        public static void AddController(ActiveController newCtrl)
        {
            GameObject groupTag = newCtrl.GroupTag;
            if (groupDic.ContainsKey(groupTag))
            {
                List<ActiveController> oneGroup = groupDic[groupTag];
                if (oneGroup == null)
                {
                    oneGroup = new List<ActiveController>();
                    groupDic[groupTag] = oneGroup;
                }
                oneGroup.Add(newCtrl);
            }
            else
            {
                groupDic.Add(newCtrl.GroupTag, new List<ActiveController>() { newCtrl });
            }
        }
        public static void SetOtherDisable(ActiveController enabledCtrl)
        {
            GameObject groupTag = enabledCtrl.GroupTag;
            // A missing key means the caller was never registered; only an error is logged then.
            if (groupDic.ContainsKey(groupTag))
            {
                List<ActiveController> oneGroup = groupDic[groupTag];
                RemoveNull(oneGroup);
                foreach (ActiveController ac in oneGroup)
                {
                    // Compared by reference so the enabling controller is skipped while the rest
                    // of its group is told.
                    if (ac != enabledCtrl)
                    {
                        ac.OnOtherEnable();
                    }
                }
            }
            else
            {
                Debug.LogErrorFormat("The ActiveController named {0} is not existed in groupDic!", groupTag == null? "NULL" : groupTag.name);
            }
        }
        /// <summary>
        /// Unity's overloaded == treats destroyed controllers as null, so they are removed too.
        /// Stepping i back after RemoveAt keeps the shifted element from being skipped: for [A,
        /// null, null, B], i=1 removes one null, i returns to 1 and removes the next, leaving [A,
        /// B].
        /// </summary>
        private static void RemoveNull(List<ActiveController> oneGroup)
        {
            for (int i = 0; i < oneGroup.Count; i++)
            {
                if (oneGroup[i] == null)
                {
                    oneGroup.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
