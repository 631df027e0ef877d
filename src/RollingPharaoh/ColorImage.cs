/*
 * On Start, replaces this Image's sprite with the current color's version. When dirName is set the
 * sprite is loaded from that subfolder; otherwise spriteName is used as a path. A null dirName
 * counts as set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh
{
    public class ColorImage : MonoBehaviour
    {
        [SerializeField]
        string dirName;

        [SerializeField]
        string spriteName;

        void Start()
        {
            if (dirName != string.Empty)
            {
                GetComponent<Image>().sprite = ColorManager.GetSprite(dirName, spriteName);
            }
            else
            {
                GetComponent<Image>().sprite = ColorManager.GetSprite(spriteName);
            }
        }
    }
}
