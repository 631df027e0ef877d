/*
 * Runs the feedback questionnaire: Awake loads the pending and answered question IDs from
 * PlayerPrefs, queues the current level's question unless it was already answered or queued, and
 * shows the open button only while something is pending. Questions are asked oldest first; each
 * answer is recorded, dequeued, saved, reported through TalkingData and followed by the next
 * question or a thanks message.
 */
using Dalrero.RollingPharaoh.LayoutEditor;
using Albevo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace  Dalrero.RollingPharaoh
{
    /// <summary>
    /// 引导QA
    /// </summary>
    public class QAUIManager : MonoBehaviour
    {
        const string NeedAnswerKey = "QAUIManager_NeedAnswer";
        const string HasAnswerKey = "QAUIManager_HasAnswer";

        [SerializeField]
        Button buttonShowQA;
        [SerializeField]
        QAShower qAShower;
        [SerializeField]
        GameObject qAMenu;

        string curID;
        /// <summary>
        /// Maps each answered question ID to the chosen answer index; saved as JSON with
        /// needAnswerList under the two keys.
        /// </summary>
        Dictionary<string, int> hasAnswerDic = new Dictionary<string, int>();
        List<string> needAnswerList = new List<string>();
        private void Awake()
        {
            Load();
            // The level number as text is the key looked up in LevelQA.
            string level = ClassicalModeOrder.CurLevel.ToString();
            var id = LevelQA.FindID(level);
            if (!string.IsNullOrEmpty(id))
            {
                if (!hasAnswerDic.ContainsKey(id))
                {
                    if (!needAnswerList.Contains(id))
                    {
                        needAnswerList.Add(id);
                        Save();
                    }
                }
            }
            if (needAnswerList.Count > 0)
            {
                buttonShowQA.onClick.AddListener(OpenQAMenu);
                buttonShowQA.gameObject.SetActive(true);
            }
            else
            {
                buttonShowQA.gameObject.SetActive(false);
            }
        }

        public void TryHideButton()
        {
            // OnSelect does not hide the button; this hides it once the queue is empty.
            if (needAnswerList.Count <= 0)
            {
                buttonShowQA.gameObject.SetActive(false);
            }
        }

        public void OpenQAMenu()
        {
            MenuManager.OpenMenu(qAMenu);
            if (needAnswerList.Count > 0)
            {
                ShowOneQA(needAnswerList[0]);
            }
        }

        public void ShowOneQA(string id)
        {
            var qa = LevelQA.FindQAByID(id);
            curID = id;
            qAShower.ShowQA(qa, OnSelect);
        }

        public void OnSelect(int index)
        {
            // Only the first answer given for an ID is kept.
            if (!hasAnswerDic.ContainsKey(curID))
            {
                hasAnswerDic.Add(curID, index);
            }
            needAnswerList.Remove(curID);
            Save();
            // Reports the id that was just answered, before ShowOneQA changes curID.
            TalkingData.OnQA(curID, index);
            if (needAnswerList.Count > 0)
            {
                ShowOneQA(needAnswerList[0]);
            }
            else
            {
                // With a null callback, picking an answer on the thanks message does nothing.
                qAShower.ShowQA(OneQA.EndThanks, null);
            }
        }

        void Save()
        {
            // Saved after every queue change, so pending questions survive a restart.
            PlayerPrefs.SetString(NeedAnswerKey, DataSaver.ToJson(needAnswerList));
            PlayerPrefs.SetString(HasAnswerKey, DataSaver.ToJson(hasAnswerDic));
            PlayerPrefs.Save();
        }

        void Load()
        {
            // A missing key leaves the empty collection created with the field.
            if (PlayerPrefs.HasKey(NeedAnswerKey))
            {
                needAnswerList = DataSaver.FromJson<List<string>>(PlayerPrefs.GetString(NeedAnswerKey));
            }
            if (PlayerPrefs.HasKey(HasAnswerKey))
            {
                hasAnswerDic = DataSaver.FromJson<Dictionary<string, int>>(PlayerPrefs.GetString(HasAnswerKey));
            }
        }
    }
}
