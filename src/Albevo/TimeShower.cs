/*
 * Shows a live countdown on a UI Text, where the remaining seconds are the start time plus the
 * duration minus the current time. The text refreshes once per real-time second; when time runs
 * out the text is hidden and a UnityEvent fires. AddTimeShowerTo attaches and seeds the component
 * and writes the first string, and OnEnable starts the ShowTime coroutine. Static helpers supply
 * second counts and clock formatting for both paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Albevo {
    public class TimeShower : MonoBehaviour {
        Text text;
        /// <summary>
        /// Defaults to the moment the component is constructed, unless a serialized or assigned
        /// value replaces it.
        /// </summary>
        [SerializeField] private int startTime = GetTimestamp();
        /// <summary>
        /// Duration in seconds: 4 * 60 * 60 = 14400, four hours.
        /// </summary>
        [SerializeField] private int lastTime = 4 * 60 * 60;
        [SerializeField] private UnityEvent onTimeMax = new UnityEvent();

        private void OnEnable() {
            if (text == null) {
                text = GetComponent<Text>();
            }

            StartCoroutine(ShowTime());
        }

        IEnumerator ShowTime() {
            text.gameObject.SetActive(true);

            int leftTime = lastTime - (GetTimestamp() - startTime);
            // The loop includes zero, so the final "00:00" is shown before the timer ends.
            // WaitForSecondsRealtime keeps it ticking while Time.timeScale is zero.
            while (leftTime >= 0) {
                text.text = GetTimeString(leftTime);
                yield return new WaitForSecondsRealtime(1);
                leftTime = lastTime - (GetTimestamp() - startTime);
            }

            // Removes the component so the countdown can't restart on a later enable. Destruction
            // is deferred, so the lines below still run in this step.
            Destroy(this);

            text.gameObject.SetActive(false);
            text.text = string.Empty;
            if (onTimeMax != null) {
                onTimeMax.Invoke();
            }
        }

        public static int GetTimestamp() {
            return Convert.ToInt32((DateTime.Now - new System.DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
        }

        public static int GetDay() {
            return (DateTime.Now - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).Days;
        }

        public static string GetTimeString(int totalSecond)
        {
            // For example, 3725 gives 1, 2 and 5, shown as "1:02:05". 125 gives "02:05" because
            // the zero hour is dropped.
            int hour = totalSecond / 3600;
            int minute = (totalSecond % 3600) / 60;
            int second = totalSecond % 60;

            if (hour > 0)
            {
                return string.Format("{0}:{1}:{2}", hour, AddZeroString(minute), AddZeroString(second));
            }
            else
            {
                return string.Format("{0}:{1}", AddZeroString(minute), AddZeroString(second));
            }
        }

        static string AddZeroString(int num) {
            // Negative numbers are left unpadded.
            if (num >= 0 && num < 10) {
                return "0" + num.ToString();
            } else {
                return num.ToString();
            }
        }

        public static TimeShower AddTimeShowerTo(Text targetText, int startTime, int lastTime, UnityAction timeMaxAction)
        {
            if (targetText == null)
            {
                return null;
            }

            targetText.gameObject.SetActive(true);

            TimeShower timeShower = targetText.GetComponent<TimeShower>();
            // Only a new component gets these settings; an existing one keeps its own start,
            // duration and listeners. Either way the text is reset below, clamped at zero so an
            // elapsed timer shows "00:00" rather than a negative time.
            if (timeShower == null)
            {//Not Exist
                timeShower = targetText.gameObject.AddComponent<TimeShower>();
                timeShower.startTime = startTime;
                timeShower.text = targetText;
                timeShower.onTimeMax.AddListener(timeMaxAction);
                timeShower.lastTime = lastTime;
            }
            //Reset
            targetText.text = TimeShower.GetTimeString(Mathf.Max(0, lastTime - (TimeShower.GetTimestamp() - startTime)));

            return timeShower;
        }
    }
}
