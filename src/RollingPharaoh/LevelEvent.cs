/*
 * Invokes onLevel on Start when the current map name equals the configured level number and its
 * PlayerPrefs key has not been written, then writes the key so it does not fire again.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Dalrero.RollingPharaoh
{
    public class LevelEvent : MonoBehaviour
    {
        [SerializeField]
        UnityEvent onLevel;

        [SerializeField]
        string keyName = "LevelEvent_";
        [SerializeField]
        int level = 1;
        public bool CanTrigger
        {
            get
            {
                return GameController.MapName == level.ToString() && !PlayerPrefs.HasKey(keyName);
            }
            // The assigned value is ignored; any assignment writes the key.
            private set
            {
                PlayerPrefs.SetInt(keyName, 1);
                PlayerPrefs.Save();
            }
        }

        void Start()
        {
            if (CanTrigger)
            {
                CanTrigger = false;
                onLevel.Invoke();
            }
        }
    }
}
