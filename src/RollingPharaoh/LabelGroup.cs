/*
 * Pages horizontally through the children of a grid by tweening the grid's anchored x by one cell
 * plus spacing per page, on unscaled time. Both arrows hide while a tween runs and reappear
 * according to the page index, so one page turn can't be stacked on another.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Dalrero.RollingPharaoh
{
    public class LabelGroup : MonoBehaviour
    {
        [SerializeField] float duration = 0.3f;
        [SerializeField] GridLayoutGroup gridLayoutGroup;
        [SerializeField] Button nextPageButton;
        [SerializeField] Button prePageButton;

        int pageCount;
        float onePageDistance;
        int curPageIndex;

        RectTransform rectTran;

        private void Start()
        {
            pageCount = gridLayoutGroup.transform.childCount;
            InitPagesPos();
        }

        void InitPagesPos()
        {
            // With one page or none, no listeners are added and both buttons stay hidden.
            if (pageCount > 1)
            {
                nextPageButton.onClick.AddListener(NextPage);
                prePageButton.onClick.AddListener(PreviousPage);
            }
            RestoreButtonStatus();
            var cellSize = gridLayoutGroup.cellSize;
            var spacing = gridLayoutGroup.spacing;
            // A cell width of 300 with spacing 20 moves 320 per page.
            onePageDistance = cellSize.x + spacing.x;
            rectTran = gridLayoutGroup.transform as RectTransform;
        }

        public void NextPage()
        {
            nextPageButton.gameObject.SetActive(false);
            prePageButton.gameObject.SetActive(false);
            curPageIndex++;
            rectTran.DOAnchorPosX(rectTran.anchoredPosition.x - onePageDistance, duration)
                .SetUpdate(true)
                .OnComplete(RestoreButtonStatus);
        }

        public void PreviousPage()
        {
            nextPageButton.gameObject.SetActive(false);
            prePageButton.gameObject.SetActive(false);
            curPageIndex--;
            rectTran.DOAnchorPosX(rectTran.anchoredPosition.x + onePageDistance, duration)
                .SetUpdate(true)
                .OnComplete(RestoreButtonStatus);
        }

        void RestoreButtonStatus()
        {
            // Next shows only before the last page, and previous only after the first.
            nextPageButton.gameObject.SetActive(pageCount > 1 && curPageIndex < pageCount - 1);
            prePageButton.gameObject.SetActive(pageCount > 1 && curPageIndex > 0);
        }
    }
}
