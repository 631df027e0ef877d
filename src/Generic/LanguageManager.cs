/*
 * Holds the current language and pushes changes to localized components. Until a language is
 * chosen the stored value is Unknown, which CurLanguage reports as Chinese. ShowLanguage stores
 * the choice and calls InitTarget on each LanguageItem that FindObjectsOfType returns. Inactive
 * objects are not returned, so they keep their old look until InitTarget runs on them again.
 */
using System;
using UnityEngine;

namespace Dalrero.Generic
{
    public static class LanguageManager
    {
        static SystemLanguage curLanguage = SystemLanguage.Unknown;
        public static SystemLanguage CurLanguage
        {
            get { return curLanguage == SystemLanguage.Unknown ? SystemLanguage.Chinese : curLanguage; }
        }
        public static bool IsChinese { get { return CurLanguage == SystemLanguage.Chinese; } }

        /// <summary>
        /// Every component's default entry list is built from this array, one entry per language in
        /// this order.
        /// </summary>
        public static readonly SystemLanguage[] LanguagesUsed = new SystemLanguage[] { SystemLanguage.Chinese, SystemLanguage.English };

        public static void ShowEnglish()
        {
            ShowLanguage(SystemLanguage.English);
        }

        public static void ShowChinese()
        {
            ShowLanguage(SystemLanguage.Chinese);
        }

        public static void ShowLanguage(SystemLanguage language)
        {
            curLanguage = language;

            var languageItems = UnityEngine.Object.FindObjectsOfType<LanguageItem>();
            foreach (var item in languageItems)
            {
                item.InitTarget();
            }
        }
    }
}
