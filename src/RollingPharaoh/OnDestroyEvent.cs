/*
 * Invokes the inspector-assigned UnityEvent when this component is destroyed, including when its
 * GameObject is destroyed.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Dalrero.RollingPharaoh
{
    public class OnDestroyEvent : MonoBehaviour
    {
        [SerializeField] UnityEvent onDestroy;

        void OnDestroy()
        {
            onDestroy.Invoke();
        }
    }
}
