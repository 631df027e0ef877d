/*
 * After the base text update, pulses the card image up to maxScale and back, each over duration on
 * unscaled time, then plays a sound from an AudioSource, which is fetched from this object the
 * first time if none was assigned.
 */
using Dalrero.Generic;
using UnityEngine;
using DG.Tweening;

namespace Dalrero.RollingPharaoh
{
    public class CardNumShower : TextShower
    {
        [SerializeField] Transform cardImageTran;
        [SerializeField] AudioSource audioSrc;

        protected override void OnUpdateText()
        {
            base.OnUpdateText();
            if (cardImageTran != null)
            {
                cardImageTran.DOScale(Vector3.one * maxScale, duration)
                    .SetUpdate(true)
                    .OnComplete(() => cardImageTran.DOScale(Vector3.one, duration).SetUpdate(true));
            }
            if (audioSrc == null)
            {
                audioSrc = GetComponent<AudioSource>();
            }
            if (audioSrc != null)
            {
                audioSrc.Play();
            }
        }
    }
}
