/*
 * Invokes each enabled item's event once, when real time since Run exceeds its triggerTime. A
 * coroutine polls all items every frame until each is fired or disabled. Time.realtimeSinceStartup
 * is used, so Time.timeScale does not delay the events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
namespace Dalrero.RollingPharaoh
{
    public class TimeEvents : MonoBehaviour
    {
        [System.Serializable]
        public class TimeEventItem
        {
            public bool enable;
            public bool hasTrigger;
            public float triggerTime;
            public UnityEvent onTrigger;
            public bool isFinish
            {
                get
                {
                    // A disabled item counts as finished, so it never holds the coroutine open.
                    return !enable || hasTrigger;
                }
            }
            public bool CheckTrigger(float timer)
            {
                if (!enable) return false;
                // The comparison is strict, and the first check runs with timer 0. An item with
                // triggerTime 0 therefore fires on the second frame, once some time has passed.
                if (!hasTrigger &&timer > triggerTime)
                {
                    hasTrigger = true;
                    onTrigger.Invoke();
                    return true;
                }
                return false;
            }
        }
        [SerializeField] private List<TimeEventItem> eventList;
        [SerializeField] private bool runOnAwake = true;

        private bool isRunning;

        private void Awake()
        {
            if (runOnAwake)
            {
                Run();
            }
        }
        public void Run()
        {
            // The flag allows only one coroutine at a time. A second Run during a pass does
            // nothing.
            if (!isRunning)
            {
                isRunning = true;
                // Clearing hasTrigger lets a later Run replay every item.
                eventList.ForEach(item => { item.hasTrigger = false; });
                StartCoroutine(Running());
            }
        }
        IEnumerator Running()
        {
            float timer = 0;
            float startTime = Time.realtimeSinceStartup;
            // TrueForAll is true for an empty list, so with no items the loop ends at once.
            while (!eventList.TrueForAll(item => { return item.isFinish; }))
            {
                // Several items can fire in the same frame, in list order.
                eventList.ForEach(item => { item.CheckTrigger(timer); });
                yield return null;
                timer = Time.realtimeSinceStartup - startTime;
            }
            isRunning = false;
        }
        private void OnDisable()
        {
            // Unity stops coroutines when the GameObject is deactivated. Clearing the flag lets a
            // later Run start a new pass.
            isRunning = false;
        }
    }
}
