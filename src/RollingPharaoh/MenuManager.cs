using System;
using DG.Tweening;
using Dalrero.Generic;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Opens and closes menus with a pop, and holds the scene's switch button, which SplitTag
    /// shows while the pharaoh is split. Never created on demand, so Instance may be null.
    /// </summary>
    public class MenuManager : Singleton<MenuManager>, INotCreateSingleton
    {
        [SerializeField]
        private GameObject switchButtonObj;

        public GameObject SwitchButtonObj
        {
            get { return switchButtonObj; }
        }

        public static void OpenMenu(GameObject menu)
        {
            menu.SetActive(true);
            // Starting from zero makes the menu pop open even if it was left at full size.
            menu.transform.localScale = Vector3.zero;
            menu.transform.DOScale(1, 0.35f).SetEase(Ease.OutBack).SetUpdate(true);
        }

        /// <summary>
        /// The menu is hidden when the shrink ends, and the callback runs after that.
        /// </summary>
        public static void CloseMenu(GameObject menu, Action onComplete = null)
        {
            menu.transform.DOScale(0, 0.35f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
            {
                menu.SetActive(false);
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }
    }
}
