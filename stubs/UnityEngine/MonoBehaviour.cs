// Stand-in for Unity's UnityEngine.MonoBehaviour, Coroutine and the yield instructions (engine not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of the game's scripts. The engine messages (Awake, OnEnable, Start, Update, OnGUI,
    /// OnDisable, OnDestroy) are found by name on the script's class, at any access level.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;
        internal bool m_StartQueued;
        internal bool m_Dying;

        /// <summary>Runs the routine at once up to its first yield, then once a frame after the Updates.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineCore.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.stopped = true;
            }
        }

        public void StopAllCoroutines()
        {
            EngineCore.StopCoroutines(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal int lastFrame;
        internal bool stopped;

        internal Coroutine()
        {
        }
    }

    /// <summary>Resumes a coroutine after the given scaled seconds.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Resumes a coroutine after the given unscaled seconds.</summary>
    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }
}
