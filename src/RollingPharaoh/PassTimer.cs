using Dalrero.Generic;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Times the current level from the scene start until Stop (victory). OnTimeChanged reports
    /// the whole seconds each time they change.
    /// </summary>
    public class PassTimer : Singleton<PassTimer>
    {
        private float curTime;
        private bool isRunning = true;
        private LostEvents.FloatEvent onTimeChanged;

        /// <summary>
        /// Seconds since the level started.
        /// </summary>
        public float CurTime
        {
            get
            {
                return curTime;
            }
        }

        public LostEvents.FloatEvent OnTimeChanged
        {
            get
            {
                return onTimeChanged ?? (onTimeChanged = new LostEvents.FloatEvent());
            }
        }

        void Update()
        {
            if (!isRunning)
            {
                return;
            }
            int lastSeconds = (int)curTime;
            curTime += Time.deltaTime;
            if ((int)curTime != lastSeconds)
            {
                OnTimeChanged.Invoke((int)curTime);
            }
        }

        public void Stop()
        {
            isRunning = false;
        }
    }
}
