using System;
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
            StoreManager.OpenMenu(menu);
        }

        /// <summary>
        /// The menu is hidden when the shrink ends, and the callback runs after that.
        /// </summary>
        public static void CloseMenu(GameObject menu, Action onComplete = null)
        {
            StoreManager.CloseMenu(menu, onComplete);
        }
    }
}
