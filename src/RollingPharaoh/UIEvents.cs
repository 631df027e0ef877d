/*
 * Collects parameterless or single-argument methods for UI events to call, most forwarding to a
 * game system: player input, blur, menus, scene loading, resurrection, undo, hints, stage unlocks
 * and store panels, plus simple activation toggles. Most hold no logic of their own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Dalrero.Generic;

namespace Dalrero.RollingPharaoh
{
    public class UIEvents : MonoBehaviour
    {
        public void PlayerInput(RollDirection rollDirection)
        {
            PlayerController.SetInput(rollDirection, false, false);
        }
        /// <summary>
        /// Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not a
        /// RollDirection member, so the event string must match exactly.
        /// </summary>
        public void PlayerInput(string rollDirection)
        {
            PlayerInput((RollDirection)System.Enum.Parse(typeof(RollDirection), rollDirection));
        }
        public void BlurEnable(bool blurEnable)
        {
            BlurController.SetBlur(blurEnable);
        }
        public void OpenMenu(GameObject menu)
        {
            MenuManager.OpenMenu(menu);
        }
        public void CloseMenu(GameObject menu)
        {
            MenuManager.CloseMenu(menu, null);
        }
        public void LoadScene(int sceneIndex)
        {
            SceneManager.LoadScene(sceneIndex);
        }
        public void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
        public void LoadNextScene()
        {
            // Opens the level after ClassicalModeOrder.CurLevel, so level 5 leads to 6.
            ClassicalModeOrder.OpenScene(ClassicalModeOrder.CurLevel + 1);
        }
        public void LoadSelectScene()
        {
            MySceneManager.LoadSelectScene();
        }
        public void LoadEditorScene()
        {
            MySceneManager.LoadEditorScene();
        }
        public void RefuseResurgence()
        {
            GameController.RefuseResurrect();
        }
        public void ReloadCurScene()
        {
            // SceneManager.LoadScene finishes on the next frame, so the TalkingData call below
            // still runs in this scene and passes the current level with "Restart".
            LoadScene(SceneManager.GetActiveScene().buildIndex);
            TalkingData.OnSceneExit(ClassicalModeOrder.CurLevel, "Restart");
        }
        public void Resurrect()
        {
            // Goes through the resurrection card, unlike Resurrect_NotUseCard which calls the
            // player directly.
            ResurrectManager.Instance.UseCard();
        }
        /// <summary>
        /// 复活按钮点击后立即复活，不使用复活卡
        /// </summary>
        public void Resurrect_NotUseCard()
        {
            PlayerController.Instance.Resurrect();
        }
        public void UseUndoCard()
        {
            UndoCard.Instance.UseCard();
        }
        public void Undo()
        {
            PlayerController.Instance.Undo();
        }
        public void ShowHint()
        {
            // Routes through the hint card; ShowHint_NotUseCard below calls the static
            // HintManager.ShowHint directly instead.
            HintManager.Instance.UseCard();
        }
        public void ShowHint_NotUseCard()
        {
            HintManager.ShowHint();
        }
        public void UseUnlockCard()
        {
            BigStageUnlockCard.Instance.UseCard();
        }
        public void UnlockByAd()
        {
            BigStageUnlockCard.Instance.UnlockByAd();
        }
        public void SetActiveTrue(GameObject target)
        {
            target.SetActive(true);
        }
        public void SetActiveFalse(GameObject target)
        {
            target.SetActive(false);
        }
        public void SetEnable(MonoBehaviour mono)
        {
            // Toggling enabled fires the component's OnEnable or OnDisable, but only while its
            // GameObject is active.
            mono.enabled = true;
        }
        public void SetDisable(MonoBehaviour mono)
        {
            mono.enabled = false;
        }
        public void QuitGame()
        {
            // Application.Quit is ignored in the editor and only closes a built player.
            Application.Quit();
        }
        /// <summary>
        /// 改变图片透明度
        /// </summary>
        public void ChangeImageAlpha(float alpha)
        {
            // Works on an Image on this same object; with none, nothing happens. Duration 0
            // applies the alpha at once to the CanvasRenderer, not to the image colour.
            Image img = GetComponent<Image>();
            if (img != null)
            {
                img.CrossFadeAlpha(alpha, 0, true);
            }
        }

        public void OpenStore()
        {
            // The four store methods reach StoreManager through Singleton<StoreManager>.Instance.
            Singleton<StoreManager>.Instance.OpenStore();
        }
        public void CloseStore()
        {
            Singleton<StoreManager>.Instance.CloseStore();
        }
        public void OpenNoviceGift()
        {
            Singleton<StoreManager>.Instance.OpenNoviceGift();
        }
        public void CloseNoviceGift()
        {
            Singleton<StoreManager>.Instance.CloseNoviceGift();
        }
    }
}
