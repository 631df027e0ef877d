/*
 * Invokes the inspector-assigned UnityEvent each time this component is disabled, including when
 * its GameObject deactivates.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Dalrero.RollingPharaoh
{
    public class OnDisableEvent : MonoBehaviour
    {
        [SerializeField] UnityEvent onDisable;

        void OnDisable()
        {
            onDisable.Invoke();
        }
    }
}
