using System.Collections.Generic;
using System.Linq;
using Dalrero.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Short messages for the player: each is logged and shown on the message text for its time,
    /// one line per message, newest last. Never created on demand; without one in the scene the
    /// messages are only logged.
    /// </summary>
    public class MessageManager : Singleton<MessageManager>, INotCreateSingleton
    {
        [SerializeField]
        private Text messageText;

        private readonly List<KeyValuePair<string, float>> messages = new List<KeyValuePair<string, float>>();

        public static void ShowMessage(string message, float duration)
        {
            Debug.Log(message);
            if (Instance != null)
            {
                Instance.Show(message, duration);
            }
        }

        /// <summary>
        /// Shows the text of the current language.
        /// </summary>
        public static void ShowMessage(string chinese, string english, float duration)
        {
            ShowMessage(LanguageManager.IsChinese ? chinese : english, duration);
        }

        void Show(string message, float duration)
        {
            // Unscaled time, so messages also go away while the game is paused.
            messages.Add(new KeyValuePair<string, float>(message, Time.unscaledTime + duration));
            UpdateText();
        }

        void Update()
        {
            if (messages.RemoveAll(item => item.Value <= Time.unscaledTime) > 0)
            {
                UpdateText();
            }
        }

        void UpdateText()
        {
            messageText.text = string.Join("\n", messages.Select(item => item.Key));
            messageText.gameObject.SetActive(messages.Count > 0);
        }
    }
}
