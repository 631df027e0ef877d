/*
 * Maps level names to question IDs through a LevelQA asset loaded lazily from Resources, and
 * resolves IDs to questions via QAInfo; FindQAByLevel chains the two lookups and returns null when
 * the level has no ID.
 */
using UnityEngine;
using System;

namespace  Dalrero.RollingPharaoh
{
    [System.Serializable]
    public class KeyValueString
    {
        public string key;
        public string value;

        public KeyValueString(string p_key, string p_value)
        {
            key = p_key;
            value = p_value;
        }
    }
    /// <summary>
    /// 存储所有QA对应的关卡配置
    /// </summary>
    [CreateAssetMenu(menuName = "My Resources/LevelQA")]
    public class LevelQA : ScriptableObject
    {
        const string ResourcesInstancePath = "Data/LevelQA";
        static LevelQA instance = null;
        public static LevelQA Instance
        {
            get
            {
                // Cached after the first successful load; while the asset is missing, each access
                // tries Resources again.
                return instance ?? (instance = Resources.Load<LevelQA>(ResourcesInstancePath));
            }
        }

        [SerializeField]
        KeyValueString[] levelQAList;

        public static string FindID(string level)
        {
            // Exact key match; the first entry wins if a level appears twice, and an unknown level
            // gives null.
            KeyValueString result = Array.Find<KeyValueString>(Instance.levelQAList, kv => kv.key == level);
            if (result != null)
            {
                return result.value;
            }
            return null;
        }

        public static OneQA FindQAByID(string id)
        {
            return QAInfo.Find(id);
        }

        public static OneQA FindQAByLevel(string level)
        {
            var id = FindID(level);
            if (!string.IsNullOrEmpty(id))
            {
                return QAInfo.Find(id);
            }
            return null;
        }
    }
}
