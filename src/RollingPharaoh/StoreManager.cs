/*
 * A scene singleton that owns the store and novice-gift menus, and hides its own object on Awake
 * unless disableOnAwake is off. Opening activates the root and pops a menu in from zero scale.
 * Closing shrinks the menu, then deactivates it and the root. All tweens use unscaled time, so
 * they run while the game is paused.
 */
using System;
using DG.Tweening;
using Dalrero.Generic;

using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class StoreManager : Singleton<StoreManager>, INotCreateSingleton
    {
        [SerializeField] GameObject storeMenu;
        [SerializeField] GameObject noviceGiftMenu;
        [SerializeField] bool disableOnAwake = true;

        protected override void Awake()
        {
            base.Awake();
            if (disableOnAwake)
            {
                gameObject.SetActive(false);
            }
        }

        public void OpenStore()
        {
            gameObject.SetActive(true);
            OpenMenu(storeMenu);
        }

        public void CloseStore()
        {
            CloseMenu(storeMenu, () => gameObject.SetActive(false));
        }

        public void OpenNoviceGift()
        {
            gameObject.SetActive(true);
            OpenMenu(noviceGiftMenu);
        }

        public void CloseNoviceGift()
        {
            CloseMenu(noviceGiftMenu, () => gameObject.SetActive(false));
        }

        public static void OpenMenu(GameObject menu)
        {
            menu.SetActive(true);
            // A close still running would hide the menu when it ends.
            menu.transform.DOKill();
            menu.transform.localScale = Vector3.zero;
            // OutBack briefly overshoots past 1 before settling, over 0.35 s.
            menu.transform.DOScale(1, 0.35f).SetEase(Ease.OutBack).SetUpdate(true);
        }

        public static void CloseMenu(GameObject menu, Action onCompleteAction = null)
        {
            // The menu and the root are deactivated only once the shrink finishes.
            menu.transform.DOScale(0, 0.35f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
            {
                menu.SetActive(false);
                if (onCompleteAction != null) onCompleteAction();
            });
        }
    }
}
