/*
 * Fetches and displays the progress leaderboard. GetWWWForm reads the player's star and step
 * totals from UserData, keeps them in fields and posts them. OnFeedback parses the reply into
 * ProgressTopInfo, stores it and rebuilds the list. UpdateText sizes the scroll content, clears
 * the old rows and adds one row per top entry, numbered from 1. When the user ranks below the top,
 * it then appends the previous user, the user and the next user. InstantiateItem highlights the
 * row whose rank equals userRank and mirrors it into staticUserItem.
 */
using UnityEngine;
using UnityEngine.Networking;
using Dalrero.RollingPharaoh;

namespace Albevo.Net
{
    public class ProgressTopNB : NetBehaviour
    {
        protected override string minUrl { get { return @"progress/top"; } }

        public override System.Type DataType { get { return typeof(ProgressTopInfo); } }

        [SerializeField]
        RectTransform scrollRectContent;

        [SerializeField]
        RectTransform gridLayoutTran;

        [SerializeField]
        RectTransform userTagTran;

        [SerializeField]
        RankTopItem staticUserItem;

        [SerializeField]
        RankTopItem rankTopItemPrefab;

        [SerializeField]
        Vector3 tagOffset;

        /// <summary>
        /// Row made for the player in the current rebuild; it is reset to null before each rebuild
        /// and set when InstantiateItem meets the user's rank.
        /// </summary>
        RankTopItem userItem;

        [SerializeField]
        string userItemFormat = @"<color=#ffffffff>{0}</color>";

        ProgressTopInfo data;

        int totalStars;
        int totalSteps;

        protected override WWWForm GetWWWForm()
        {
            totalStars = UserData.Data.GetTotalStars();
            totalSteps = UserData.Data.GetTotalSteps();

            WWWForm form = new WWWForm();
            form.AddField("totalStars", totalStars);
            form.AddField("totalSteps", totalSteps);
            return form;
        }

        protected override void OnFeedback(object dataObj)
        {
            if (dataObj == null)
            {
                return;
            }
            this.data = dataObj as ProgressTopInfo;
            Debug.LogFormat("resultData = {0}", data);

            UpdateText();
        }
        void UpdateText()
        {
            if (data.top == null)
            {
                return;
            }
            RankTopItem.SetRectTranHeight(scrollRectContent, GetItemsTotalHeight());
            // Unity's Destroy takes effect at the end of the frame, so the old rows disappear
            // after the new ones are added in this same call.
            DestroyAllItems();
            userItem = null;
            int rank = 1;
            foreach (var itemInfo in data.top)
            {
                InstantiateItem(rank, itemInfo);
                rank++;
            }
            // Only a rank past the top list gets neighbour rows; a user inside the top list was
            // already highlighted by the loop.
            if (userItem == null && data.userRank > data.top.Length)
            {
                if(data.prevUser != null)
                {
                    InstantiateItem(data.userRank - 1, data.prevUser);
                }

                userItem = InstantiateItem(data.userRank, NetBehaviour.GetDeviceName(), totalStars, totalSteps);

                if (data.nextUser != null)
                {
                    InstantiateItem(data.userRank + 1, data.nextUser);
                }
            }
            // Reached when userRank is neither inside the top list nor beyond it, for example 0;
            // the fixed row then shows ??? as the rank.
            if (userItem == null)
            {
                staticUserItem.SetTexts("???", NetBehaviour.GetDeviceName(), totalStars, totalSteps);
            }
        }

        /// <summary>
        /// Counts the top rows plus the neighbours and the user's own row, then counts up to the
        /// first three rows as 90 units tall. Example: a row height of 70, 10 top entries and a
        /// userRank of 25 with both neighbours give 13 rows, so 70*13 + 20*3 = 970.
        /// </summary>
        public float GetItemsTotalHeight()
        {
            if (data == null || data.top == null)
            {
                return 0;
            }
            int topLen = data.top.Length;
            int rankCount = topLen + (data.prevUser != null ? 1 : 0) + (data.nextUser != null ? 1 : 0) + (data.userRank > topLen ? 1 : 0);
            float height = rankTopItemPrefab.Height;
            float totalHeight = height * rankCount;
            totalHeight += (90f - height) * Mathf.Min(3, rankCount);

            return totalHeight;
        }

        void DestroyAllItems()
        {
            foreach (Transform child in gridLayoutTran)
            {
                Destroy(child.gameObject);
            }
        }

        RankTopItem InstantiateItem(int rank, ProgressTopItemInfo info)
        {
            return InstantiateItem(rank, info.username, info.totalStars, info.totalSteps);
        }
        RankTopItem InstantiateItem(int rank, string username, int totalStars, int totalSteps)
        {
            RankTopItem newItem = Instantiate(rankTopItemPrefab, gridLayoutTran);
            newItem.SetTexts(rank, username, totalStars, totalSteps);
            newItem.gameObject.SetActive(true);
            // Only the first row with the user's rank is highlighted, because userItem is set here
            // and tested first.
            if (data.userRank == rank && userItem == null)
            {
                userItem = newItem;
                userItem.SetTexts(string.Format(userItemFormat, rank), string.Format(userItemFormat, username), string.Format(userItemFormat, totalStars), string.Format(userItemFormat, totalSteps));
                staticUserItem.SetTexts(data.userRank.ToString(), NetBehaviour.GetDeviceName(), totalStars, totalSteps);
            }
            return newItem;
        }
    }
}
