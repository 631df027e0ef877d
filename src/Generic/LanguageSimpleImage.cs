/*
 * Localizes only an Image's sprite: InitTarget picks the entry for the current language and
 * assigns its sprite. A null sprite keeps whatever sprite the Image already has.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.Generic
{
    [RequireComponent(typeof(Image))]
    public class LanguageSimpleImage : LanguageItem
    {
        /// <summary>
        /// Seeded with one entry per used language, each without a sprite; inspector values replace
        /// it.
        /// </summary>
        [SerializeField] private ImageData[] data = ImageData.GetDataInit();
        public ImageData[] Data { get { return data; } }

        public override void InitTarget()
        {
            // Requires an entry for the current language; otherwise Array.Find returns null and
            // the next call throws.
            ImageData targetData = FindLanguageData(LanguageManager.CurLanguage);

            Image image = GetComponent<Image>();
            targetData.InitTarget(image);
        }

        public ImageData FindLanguageData(SystemLanguage curLanguage)
        {
            return Array.Find(data, item => item.language == curLanguage);
        }

        [System.Serializable]
        public class ImageData
        {
            public SystemLanguage language;
            public Sprite sprite;

            public ImageData(SystemLanguage p_language, Sprite p_sprite = null, Color p_color = new Color(), Vector2 p_sizeDelta = new Vector2())
            {
                language = p_language;
                sprite = p_sprite;
            }
            public static ImageData[] GetDataInit()
            {
                SystemLanguage[] systemLanguagesUsed = LanguageManager.LanguagesUsed;
                List<ImageData> data = new List<ImageData>();
                foreach (SystemLanguage systemLanguage in systemLanguagesUsed)
                {
                    data.Add(new ImageData(systemLanguage));
                }
                return data.ToArray();
            }

            public void InitTarget(Image targetImage)
            {
                // The null check lets the entry for one language fall back to the Image's authored
                // sprite.
                if (sprite != null)
                {
                    targetImage.sprite = sprite;
                }
            }
        }
    }
}
