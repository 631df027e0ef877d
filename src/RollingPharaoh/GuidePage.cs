/*
 * Shows one-time guide pages for device types. Awake loads the list of still-unseen types from
 * PlayerPrefs as JSON, or saves the inspector list as the first value, and destroys the object
 * when none remain. Start activates the page named after each device type in the scene map's list,
 * plus the Victory or None page. Each shown type is removed from the list and saved, so its page
 * appears only once. The active pages are then counted and paged sideways in a grid, one cell per
 * step; closing destroys the object.
 */
namespace Dalrero.RollingPharaoh
{
    using Dalrero.Generic;
    using Albevo;
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;

    public class GuidePage : MonoBehaviour
    {
        /// <summary>
        /// PlayerPrefs key for the JSON list of device types whose guide has not been shown yet.
        /// </summary>
        private const string KeyName = "GuidePage_DeviceType";

        [SerializeField]
        private GridLayoutGroup gridLayoutGroup;

        [SerializeField]
        private List<DeviceType> needGuideDevices;

        [SerializeField]
        private List<GameObject> deviceGuidePages;

        [SerializeField]
        private GameObject hideImage;

        [SerializeField]
        private GameObject guidePanel;

        [SerializeField]
        private Button nextPageButton;

        [SerializeField]
        private Button prePageButton;

        [SerializeField]
        private Button closeButton;

        [SerializeField]
        private float duration = 0.3f;

        /// <summary>
        /// Number of active guide pages, counted once in Start; 0 closes the guide right away.
        /// </summary>
        private int pageCount;
        /// <summary>
        /// Horizontal shift for one page: cell width plus horizontal spacing.
        /// </summary>
        private float onePageDistance;
        /// <summary>
        /// Index of the visible page, starting at 0 and changed by one per arrow click.
        /// </summary>
        private int curPageIndex;

        private RectTransform rectTran;

        void Awake()
        {
            Load();

            if (needGuideDevices == null || needGuideDevices.Count <= 0)
            {
                Destroy(gameObject);
            }
        }

        void Start()
        {
            List<DeviceType> curDevices = Singleton<SceneMap>.Instance.DeviceTypeList;
            curDevices.ForEach((type) =>
            {
                ShowGuidePage(type);
            });

            // The Victory page is shown when still needed, otherwise the None page, which likewise
            // appears only if None is still in the list.
            if (needGuideDevices.Contains(DeviceType.Victory))
            {
                ShowGuidePage(DeviceType.Victory);
            }
            else
            {
                ShowGuidePage(DeviceType.None);
            }

            pageCount = 0;
            deviceGuidePages.ForEach((obj) =>
            {
                // Counts every page that is active itself, including pages already active in the
                // scene before Start.
                pageCount = obj.activeSelf ? pageCount + 1 : pageCount;
            });

            InitPagesPos();
        }

        private void ShowGuidePage(DeviceType type)
        {
            if(needGuideDevices.Contains(type))
            {
                string pageName = type.ToString();
                ShowGuidePage(pageName);
                // The type is removed and saved as soon as its page is shown, so it counts as seen
                // even if the player closes at once.
                needGuideDevices.Remove(type);
                Save();
            }
        }

        private void ShowGuidePage(string pageName)
        {
            // Pages are matched by GameObject name against the enum's ToString, so
            // DeviceType.Victory activates the object named "Victory".
            deviceGuidePages.ForEach((obj) =>
            {
                if (obj.name == pageName)
                {
                    obj.SetActive(true);
                }
            });
        }

        private void Save()
        {
            string json = DataSaver.ToJson(needGuideDevices);
            PlayerPrefs.SetString(KeyName, json);
            PlayerPrefs.Save();
        }

        private void Load()
        {
            if (PlayerPrefs.HasKey(KeyName))
            {
                string json = PlayerPrefs.GetString(KeyName);
                needGuideDevices = DataSaver.FromJson<List<DeviceType>>(json);
            }
            else
            {
                // First run: stores the inspector list so later loads read it from PlayerPrefs.
                Save();
            }
        }

        private void InitPagesPos()
        {
            if (pageCount <= 0)
            {
                CloseMenu();
                return;
            }

            // Arrow listeners are wired only when there is more than one page to scroll between.
            if (pageCount > 1)
            {
                nextPageButton.onClick.AddListener(NextPage);
                prePageButton.onClick.AddListener(PreviousPage);
            }

            closeButton.onClick.AddListener(CloseMenu);

            RestoreButtonStatus();

            Vector2 cellSize = gridLayoutGroup.cellSize;
            Vector2 spaceSize = gridLayoutGroup.spacing;
            // A 600-wide cell with 40 spacing gives 640 units per page.
            onePageDistance = cellSize.x + spaceSize.x;
            rectTran = gridLayoutGroup.transform as RectTransform;

            OpenMenu();
        }

        public void NextPage()
        {
            // Both arrows stay hidden while the tween runs and come back in RestoreButtonStatus on
            // completion, so another click cannot start a move before this one ends.
            nextPageButton.gameObject.SetActive(false);
            prePageButton.gameObject.SetActive(false);
            curPageIndex += 1;
            // Moving the grid left by one page brings the next page into view.
            Tweener tweener = rectTran.DOAnchorPosX(rectTran.anchoredPosition.x - onePageDistance, duration).SetUpdate(true);
            tweener.OnComplete(RestoreButtonStatus);
        }

        public void PreviousPage()
        {
            nextPageButton.gameObject.SetActive(false);
            prePageButton.gameObject.SetActive(false);
            curPageIndex -= 1;
            Tweener tweener = rectTran.DOAnchorPosX(rectTran.anchoredPosition.x + onePageDistance, duration).SetUpdate(true);
            tweener.OnComplete(RestoreButtonStatus);
        }

        private void RestoreButtonStatus()
        {
            // With 3 pages: at index 0 only next shows; at index 1 both arrows; at index 2 only
            // previous and close.
            nextPageButton.gameObject.SetActive(pageCount > 1 && curPageIndex < (pageCount - 1));
            prePageButton.gameObject.SetActive(pageCount > 1 && curPageIndex > 0);
            closeButton.gameObject.SetActive(curPageIndex == pageCount - 1);
        }

        public void OpenMenu()
        {
            hideImage.SetActive(true);
            StartCoroutine(DelayOpen());
        }

        private IEnumerator DelayOpen()
        {
            yield return null;

            MenuManager.OpenMenu(guidePanel);
        }

        public void CloseMenu()
        {
            // After the panel closes, the cover image is hidden and the whole guide object is
            // destroyed.
            MenuManager.CloseMenu(guidePanel, () =>
            {
                hideImage.SetActive(false);

                Destroy(gameObject);
            });
        }
    }
}
