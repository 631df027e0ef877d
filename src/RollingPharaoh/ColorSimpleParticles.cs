/*
 * On Start, sets the particle system's start color to the colors entry for the current color
 * index.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class ColorSimpleParticles : MonoBehaviour
    {
        [SerializeField]
        Color[] colors;

        void Start()
        {
            int curIndex = ColorManager.CurColorIndex;
            ParticleSystem ps = GetComponent<ParticleSystem>();

            var main = ps.main;
            main.startColor = new ParticleSystem.MinMaxGradient(colors[curIndex]);
        }
    }
}
