/*
 * Shows a question with one toggle per answer, hides the leftover toggles, and calls the given
 * callback with an answer's index when its toggle is switched on.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalrero.RollingPharaoh;

namespace  Dalrero.RollingPharaoh
{
    public class QAShower : MonoBehaviour
    {
        [SerializeField]
        Text questionText;
        [SerializeField]
        Toggle[] answerToggles;

        System.Action<int> onSelectEvent
        {
            get; set;
        }

        public void ShowQA(OneQA qa, System.Action<int> feedback = null)
        {
            if (qa != null)
            {
                questionText.text = qa.question;
                var answers = qa.answer;
                var count = answers.Length;
                var toggleCount = answerToggles.Length;
                // Requires no more answers than toggles, or answerToggles[i] throws.
                for (int i = 0; i < count; i++)
                {
                    var toggle = answerToggles[i];
                    toggle.gameObject.SetActive(true);
                    toggle.onValueChanged.RemoveAllListeners();
                    // Set after the old listeners are removed, so clearing it fires no callback.
                    toggle.isOn = false;
                    // A per-iteration copy, so each listener keeps its own index instead of the
                    // shared loop variable.
                    int index = i;
                    toggle.onValueChanged.AddListener(isOn => OnSelect(isOn, index));
                    Text answerText = answerToggles[i].GetComponentInChildren<Text>();
                    answerText.text = answers[i];
                }
                for (int i = count; i < toggleCount; i++)
                {
                    var toggle = answerToggles[i];
                    toggle.gameObject.SetActive(false);
                    toggle.onValueChanged.RemoveAllListeners();
                }
            }
            // Replaced even for a null question, which keeps the old texts but drops the old
            // callback.
            onSelectEvent = null;
            onSelectEvent += feedback;
        }

        public void OnSelect(bool isOn, int index)
        {
            if (isOn && onSelectEvent != null)
            {
                onSelectEvent(index);
            }
        }
    }
}
