/*
 * Holds all questions in a Resources asset loaded lazily on first use; Find returns the first
 * question whose id matches exactly, or null.
 */
using UnityEngine;
using System;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// 存储所有QA对应的关卡配置
    /// </summary>
    [CreateAssetMenu(menuName = "My Resources/QAInfo")]
    public class QAInfo : ScriptableObject
    {
        const string ResourcesInstancePath = "Data/QAInfo";
        static QAInfo instance = null;
        public static QAInfo Instance
        {
            get
            {
                // A missing asset is looked up again on the next access.
                return instance ?? (instance = Resources.Load<QAInfo>(ResourcesInstancePath));
            }
        }


        [SerializeField]
        OneQA[] qaList;

        public static OneQA Find(string id)
        {
            return Array.Find(Instance.qaList, qa => qa.id == id);
        }
    }
}
