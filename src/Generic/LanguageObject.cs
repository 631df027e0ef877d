/*
 * Shows the GameObject assigned to the current language and hides the objects of the other
 * languages. InitTarget visits every entry instead of looking one up, so no entry is required for
 * the current language; with none, every assigned object is hidden. Example: with English current,
 * Chinese→A and English→B, A is hidden and B is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalrero.Generic
{
    public class LanguageObject : LanguageItem
    {
        /// <summary>
        /// Seeded with one entry per used language, each without an object, until the inspector
        /// supplies values.
        /// </summary>
        [SerializeField] private LItemData[] data = LItemData.GetDataInit();
        public LItemData[] Data { get { return data; } }

        public override void InitTarget()
        {
            SystemLanguage targetLanguage = LanguageManager.CurLanguage;
            Array.ForEach(data, item => item.InitTarget(targetLanguage));
        }

        public LItemData FindLanguageData(SystemLanguage curLanguage)
        {
            return Array.Find(data, item => item.language == curLanguage);
        }

        [System.Serializable]
        public class LItemData
        {
            public SystemLanguage language;
            public GameObject obj;

            public LItemData(SystemLanguage p_language, GameObject p_obj = null)
            {
                language = p_language;
                obj = p_obj;
            }
            public static LItemData[] GetDataInit()
            {
                SystemLanguage[] systemLanguagesUsed = LanguageManager.LanguagesUsed;
                List<LItemData> data = new List<LItemData>();
                foreach (SystemLanguage systemLanguage in systemLanguagesUsed)
                {
                    data.Add(new LItemData(systemLanguage));
                }
                return data.ToArray();
            }

            public void InitTarget(SystemLanguage targetLanguage)
            {
                // Entries without an object are skipped, so they change nothing.
                if (obj != null)
                {
                    obj.SetActive(language == targetLanguage);
                }
            }
        }
    }
}
