/*
 * Sets a Text to a Chinese or an English string, chosen when SetContent is called. It is not a
 * LanguageItem, so a language switch does not refresh it; the content changes only on another
 * SetContent call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.Generic
{
    [RequireComponent(typeof(Text))]
    public class MultiLanguageText : MonoBehaviour
    {
        Text text;

        void Init()
        {
            if (text == null)
            {
                text = GetComponent<Text>();
            }
        }

        public void SetContent(string chinese, string english)
        {
            Init();
            if (LanguageManager.CurLanguage == SystemLanguage.Chinese)
            {
                text.text = chinese;
            }
            else
            {
                text.text = english;
            }
        }

        public void Clear()
        {
            Init();
            if (text.text != string.Empty)
            {
                text.text = string.Empty;
            }
        }
    }
}
