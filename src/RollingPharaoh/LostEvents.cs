/*
 * Supplies concrete UnityEvent types with int, float, bool and string arguments, which the
 * inspector can serialize where generic UnityEvent<T> fields are not shown. It also wraps Destroy
 * in instance methods that events can target. Destroy takes effect at the end of the frame, not
 * immediately.
 */
using UnityEngine;
using UnityEngine.Events;
namespace Dalrero.RollingPharaoh
{
    public class LostEvents : MonoBehaviour
    {
        [System.Serializable]
        public class IntEvent : UnityEvent<int> { }
        [System.Serializable]
        public class FloatEvent : UnityEvent<float> { }
        [System.Serializable]
        public class BoolEvent : UnityEvent<bool> { }
        [System.Serializable]
        public class StringEvent : UnityEvent<string> { }


        public void DestroyComponent(Component component)
        {
            Destroy(component);
        }
        public void DestroyGameObject(GameObject obj)
        {
            Destroy(obj);
        }
    }
}
