/*
 * Localizes an Image from one ImageData entry per language in LanguagesUsed. InitTarget runs from
 * Awake and on each language switch, and applies the entry that matches the current language. Only
 * fields that differ from their defaults are applied, so unset values leave the Image as authored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.Generic
{
    [RequireComponent(typeof(Image))]
    public class LanguageImage : LanguageItem
    {
        /// <summary>
        /// The initializer seeds new components with one blank entry per used language; serialized
        /// inspector values replace it.
        /// </summary>
        [SerializeField] private ImageData[] data = ImageData.GetDataInit();
        public ImageData[] Data { get { return data; } }

        public override void InitTarget()
        {
            // An entry for the current language must exist; otherwise Array.Find returns null and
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
            public Color color;
            public Vector2 sizeDelta;

            public ImageData(SystemLanguage p_language, Sprite p_sprite = null, Color p_color = new Color(), Vector2 p_sizeDelta = new Vector2())
            {
                language = p_language;
                sprite = p_sprite;
                color = p_color;
                sizeDelta = p_sizeDelta;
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
                if (sprite != null)
                {
                    targetImage.sprite = sprite;
                }
                // The default Color is transparent black (0,0,0,0), which counts as unset, so that
                // exact colour is never applied.
                if (color != new Color())
                {
                    targetImage.color = color;
                }
                // A zero sizeDelta counts as unset and keeps the current RectTransform size.
                if (sizeDelta != new Vector2())
                {
                    RectTransform rtran = targetImage.transform as RectTransform;
                    rtran.sizeDelta = sizeDelta;
                }
            }
        }
    }
}
