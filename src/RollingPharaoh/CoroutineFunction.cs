using System;
using System.Collections;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Delayed calls that run on an object of their own, so they go on when the caller is
    /// disabled or destroyed. The object removes itself after the call; a scene load drops it.
    /// </summary>
    public static class CoroutineFunction
    {
        /// <summary>
        /// Calls the action after the given seconds of real time.
        /// </summary>
        public static void DelayCallOnNewObject(float seconds, Action action)
        {
            RunOnNewObject(Delay(seconds, action));
        }

        /// <summary>
        /// Calls the action once the condition holds, or when maxSeconds of real time have passed;
        /// the condition is first checked on the next frame.
        /// </summary>
        public static void WaitCall(Action action, Func<bool> condition, float maxSeconds)
        {
            RunOnNewObject(Wait(action, condition, maxSeconds));
        }

        static IEnumerator Delay(float seconds, Action action)
        {
            yield return new WaitForSecondsRealtime(seconds);
            action();
        }

        static IEnumerator Wait(Action action, Func<bool> condition, float maxSeconds)
        {
            float endTime = Time.unscaledTime + maxSeconds;
            do
            {
                yield return null;
            }
            while (!condition() && Time.unscaledTime < endTime);
            action();
        }

        static void RunOnNewObject(IEnumerator routine)
        {
            var runner = new GameObject("CoroutineFunction").AddComponent<Runner>();
            runner.StartCoroutine(runner.Run(routine));
        }

        class Runner : MonoBehaviour
        {
            public IEnumerator Run(IEnumerator routine)
            {
                yield return routine;
                Destroy(gameObject);
            }
        }
    }
}
