/*
 * Copies the Inspector value into NoAd.NoAdProbability on Awake and resets it to zero when
 * destroyed.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh {
    public class NoAdGain : MonoBehaviour {

        [SerializeField] private float noAdProbability;

        private void Awake()
        {
            NoAd.NoAdProbability = noAdProbability;
        }

		private void OnDestroy()
		{
            NoAd.NoAdProbability = 0f;
		}
	}
}
