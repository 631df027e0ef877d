/*
 * On Start, tints this object's Text, or its Image when textOrImage is false, with the colors
 * entry for the current color index; colors needs an entry for every index in use.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh
{
    public class ColorColor : MonoBehaviour
    {
        [SerializeField]
        private Color[] colors;

        [SerializeField]
        private bool textOrImage = true;

        void Start()
        {
            int curIndex = ColorManager.CurColorIndex;

            if (textOrImage)
            {
                GetComponent<Text>().color = colors[curIndex];
            }
            else
            {
                GetComponent<Image>().color = colors[curIndex];
            }
        }
    }
}
