/*
 * Localizes a Text's string, font size, font and colour from one TextData entry per language.
 * InitTarget runs from Awake and on each language switch, and finds the entry for the current
 * language. It applies only the fields that are set, so each unset field falls back to the Text's
 * authored value. Example: an entry with text and a font, fontSize 0 and the default colour
 * changes the string and the font and keeps the size and colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.Generic
{
    [RequireComponent(typeof(Text))]
    public class LanguageText : LanguageItem
    {
        [SerializeField] private TextData[] data = TextData.GetDataInit();
        public TextData[] Data { get { return data; } }

        public override void InitTarget()
        {
            // Requires an entry for the current language; without one targetData is null and the
            // next call throws.
            TextData targetData = FindLanguageData(LanguageManager.CurLanguage);

            Text text = GetComponent<Text>();
            targetData.InitTarget(text);
        }

        public TextData FindLanguageData(SystemLanguage curLanguage)
        {
            return Array.Find(data, item => item.language == curLanguage);
        }

        [System.Serializable]
        public class TextData
        {
            public SystemLanguage language;
            [SerializeField, TextArea] public string text;
            public int fontSize;
            public Font font;
            public Color color;

            public TextData(SystemLanguage p_language, string p_text = "", int fontSize = 0, Font p_font = null, Color p_color = new Color())
            {
                language = p_language;
                text = p_text;
                this.fontSize = fontSize;
                font = p_font;
                color = p_color;
            }

            public static TextData[] GetDataInit()
            {
                SystemLanguage[] systemLanguagesUsed = LanguageManager.LanguagesUsed;
                List<TextData> data = new List<TextData>();
                foreach (SystemLanguage systemLanguage in systemLanguagesUsed)
                {
                    data.Add(new TextData(systemLanguage));
                }
                return data.ToArray();
            }

            public void InitTarget(Text targetText, bool isCoverEmpty = false)
            {
                // Empty text is skipped unless isCoverEmpty is true.
                if (!string.IsNullOrEmpty(text) || isCoverEmpty)
                {
                    targetText.text = text;
                }
                if (fontSize > 0)
                {
                    targetText.fontSize = fontSize;
                }
                if (font != null)
                {
                    targetText.font = font;
                }
                // Transparent black, the default Color, counts as unset and so is never applied.
                if (color != new Color())
                {
                    targetText.color = color;
                }
            }
        }
    }
}
