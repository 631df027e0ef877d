/*
 * Keeps the first object carrying this component alive across scene loads and stores its
 * AudioSource in a static field; Awake destroys every later copy.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class BGMManager : MonoBehaviour
    {
        static AudioSource BGM = null;
        AudioSource audioSource;
        void Awake()
        {
            if (BGM == null)
            {
                BGM = GetComponent<AudioSource>();
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
