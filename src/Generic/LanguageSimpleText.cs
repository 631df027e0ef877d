/*
 * Localizes a Text's string. InitTarget passes the stored text for the current language to
 * SetText, but only when that text is non-empty, so an empty entry leaves the shown string in
 * place. SetText(chinese, english) lets code choose a string at call time instead. A later
 * language switch overwrites that string with the stored entry, unless the entry is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.Generic
{
    [RequireComponent(typeof(Text))]
    public class LanguageSimpleText : LanguageItem
    {
        [SerializeField] private SimpleTextData[] data = SimpleTextData.GetDataInit();
        public SimpleTextData[] Data { get { return data; } }

        public override void InitTarget()
        {
            SimpleTextData targetData = FindLanguageData(LanguageManager.CurLanguage);

            // Requires an entry for the current language, since a null result throws here.
            targetData.InitTarget(this);
        }

        public SimpleTextData FindLanguageData(SystemLanguage curLanguage)
        {
            return Array.Find(data, item => item.language == curLanguage);
        }

        /// <summary>
        /// Uses chinese when the current language is Chinese; every other language, not just
        /// English, gets the english string.
        /// </summary>
        public void SetText(string chinese, string english)
        {
            if (LanguageManager.CurLanguage == SystemLanguage.Chinese)
            {
                SetText(chinese);
            }
            else
            {
                SetText(english);
            }
        }

        public void SetText(string newText)
        {
            // The Text is looked up on each call rather than cached, and RequireComponent keeps
            // one present.
            Text targetText = GetComponent<Text>();
            targetText.text = newText;
        }

        [System.Serializable]
        public class SimpleTextData
        {
            public SystemLanguage language;
            [SerializeField, TextArea] public string text;

            public SimpleTextData(SystemLanguage p_language, string p_text = "")
            {
                language = p_language;
                text = p_text;
            }

            public static SimpleTextData[] GetDataInit()
            {
                SystemLanguage[] systemLanguagesUsed = LanguageManager.LanguagesUsed;
                List<SimpleTextData> data = new List<SimpleTextData>();
                foreach (SystemLanguage systemLanguage in systemLanguagesUsed)
                {
                    data.Add(new SimpleTextData(systemLanguage, string.Empty));
                }
                return data.ToArray();
            }

            public void InitTarget(LanguageSimpleText targetText, bool isCoverEmpty = false)
            {
                // Setting isCoverEmpty to true lets an empty string clear the text.
                if (!string.IsNullOrEmpty(text) || isCoverEmpty)
                {
                    targetText.SetText(text);
                }
            }
        }
    }
}
