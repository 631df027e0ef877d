/*
 * On Start, sets this particle system's color over lifetime to a random blend between two
 * gradients and sets its color-by-speed gradient, all taken from the colorCurves entry for the
 * current color index.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class ColorParticles : MonoBehaviour
    {
        /// <summary>
        /// Gradients for one theme; colorCurves needs an entry for each color index in use.
        /// </summary>
        [System.Serializable]
        public class ColorCurve
        {
            public Gradient minGradient;
            public Gradient maxGradient;
            public Gradient speedColor;
        }

        [SerializeField]
        ColorCurve[] colorCurves;

        void Start()
        {
            int curIndex = ColorManager.CurColorIndex;
            ColorCurve curCurve = colorCurves[curIndex];
            ParticleSystem thisPS = GetComponent<ParticleSystem>();

            ParticleSystem.ColorOverLifetimeModule colorAffector = thisPS.colorOverLifetime;
            colorAffector.color = new ParticleSystem.MinMaxGradient(curCurve.minGradient, curCurve.maxGradient);

            ParticleSystem.ColorBySpeedModule colorSpeed = thisPS.colorBySpeed;
            colorSpeed.color = new ParticleSystem.MinMaxGradient(curCurve.speedColor);
        }
    }

}
