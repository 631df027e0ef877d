/*
 * Gives UI events fade-in and fade-out calls for an Image or Text, cross-fading its renderer alpha
 * to 1 or 0 over finishTime seconds, optionally ignoring the time scale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh
{
    public class UIEffects : MonoBehaviour
    {
        [SerializeField]
        private bool ignoreTimeScale = true;  //crossfade动画是否忽略timeScale
        [SerializeField]
        private float finishTime = 1.0f;      //将finishTime秒动画完成
        public void FadeOut(Image img)
        {
            // The graphic stays active after fading out; only its rendered alpha reaches 0.
            img.CrossFadeAlpha(0, finishTime, ignoreTimeScale);
        }

        public void FadeIn(Image img)
        {
            img.CrossFadeAlpha(1, finishTime, ignoreTimeScale);
        } 
        public void FadeOut(Text text)
        {
            text.CrossFadeAlpha(0, finishTime, ignoreTimeScale);
        }

        public void FadeIn(Text text)
        {
            text.CrossFadeAlpha(1, finishTime, ignoreTimeScale);
        }
    }
}
