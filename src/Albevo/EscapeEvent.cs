/*
 * Gives the Escape key to the most recently enabled EscapeEvent. Each EscapeEvent adds itself to
 * the EscapeEventStack singleton's list on enable and removes itself on disable. On an Escape key
 * press, the stack's Update calls InvokeOnEsc only on the last entry, so the newest open menu
 * reacts first. The stack also offers general quit and scene-loading methods.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using Dalrero.Generic;
namespace Albevo
{
    /// <summary>
    /// 按下Esc键触发事件
    /// </summary>
    public class EscapeEvent : MonoBehaviour
    {
        [SerializeField] private bool disableSelfOnEsc;
        [SerializeField] private UnityEvent onEsc;
        /// <summary>
        /// When set, the onClick of a Button on the same GameObject, if there is one, is invoked
        /// after onEsc.
        /// </summary>
        [SerializeField] private bool clickButtonOnEsc = true;

        public void InvokeOnEsc()
        {
            onEsc.Invoke();
            if (disableSelfOnEsc)
            {
                // Deactivating runs OnDisable, which takes this entry off the stack, so the next
                // Escape press reaches the entry below. The button step still runs in this same
                // call.
                gameObject.SetActive(false);
            }
            if (clickButtonOnEsc)
            {
                var button = GetComponent<Button>();
                if (button !=null && button.onClick != null)
                {
                    button.onClick.Invoke();
                }
            }
        }
        private void OnEnable()
        {
            EscapeEventStack.Add(this);
        }
        private void OnDisable()
        {
            if (EscapeEventStack.HasInstance)
            {
                EscapeEventStack.Remove(this);
            }
        }
    }
    public class EscapeEventStack : Singleton<EscapeEventStack>
    {
        /// <summary>
        /// Used as a stack: the last added entry is the top. Remove takes out the first matching
        /// entry only.
        /// </summary>
        private List<EscapeEvent> menuStack = new List<EscapeEvent>();
        public static void Remove(EscapeEvent escCom)
        {
            if (Instance.menuStack.Contains(escCom))
            {
                Instance.menuStack.Remove(escCom);
            }
        }
        public static void Add(EscapeEvent escCom)
        {
            Instance.menuStack.Add(escCom);
        }
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Destroyed components compare equal to null under Unity's == overload, so they
                // are dropped before the top is chosen.
                RemoveNull();
                if (menuStack != null && menuStack.Count > 0)
                {
                    // Only the topmost entry reacts to each key press.
                    menuStack[menuStack.Count - 1].InvokeOnEsc();
                }
            }
        }
        private void RemoveNull()
        {
            for (int i = 0; i < menuStack.Count; i++)
            {
                if (menuStack[i] == null)
                {
                    // Stepping i back re-checks the slot that the next element has just moved
                    // into.
                    menuStack.RemoveAt(i--);
                }
            }
        }
        /// <summary>
        /// 通用的退出方法
        /// </summary>
        public void Quit()
        {
            Application.Quit();
        }

        /// <summary>
        /// 通用的场景跳转方法
        /// </summary>
        public void LoadScene(int sceneBuildIndex)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneBuildIndex);
        }
        public void LoadSceneAsync(int sceneBuildIndex)
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneBuildIndex);
        }
    }
}
