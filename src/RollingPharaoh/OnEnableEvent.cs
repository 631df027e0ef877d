/*
 * Invokes the inspector-assigned UnityEvent each time this component is enabled, including its
 * first activation.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Dalrero.RollingPharaoh
{
    public class OnEnableEvent : MonoBehaviour
    {
        [SerializeField] UnityEvent onEnable;

        void OnEnable()
        {
            onEnable.Invoke();
        }
    }
}
