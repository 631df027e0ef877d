using System;
using System.Collections;
using UnityEngine;

namespace Albevo.Net
{
    /// <summary>
    /// Runs requests on their owner object: waits for each request in a coroutine there, then
    /// calls back. Disabling or destroying the owner drops the callback.
    /// </summary>
    public class WWWBehaviour : MonoBehaviour
    {
        public static void Post(GameObject owner, WWW www, Action<WWW> callback)
        {
            var behaviour = owner.GetComponent<WWWBehaviour>();
            if (behaviour == null)
            {
                behaviour = owner.AddComponent<WWWBehaviour>();
            }
            behaviour.StartCoroutine(Wait(www, callback));
        }

        static IEnumerator Wait(WWW www, Action<WWW> callback)
        {
            yield return www;
            callback(www);
        }
    }
}
