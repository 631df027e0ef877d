/*
 * Leaderboard reply parsed by ProgressTopNB: the top entries, the user's rank and, when the user
 * falls below the top, the entries just before and after. ToString renders the whole reply as JSON
 * for logging.
 */
using UnityEngine;

namespace Albevo.Net
{
    [System.Serializable]
    public class ProgressTopItemInfo
    {
        public int totalStars;
        public int totalSteps;
        public string username;
    }

    [System.Serializable]
    public class ProgressTopInfo
    {
        public int userRank;
        public int totalCount;
        public ProgressTopItemInfo[] top;

        public ProgressTopItemInfo prevUser;
        public ProgressTopItemInfo nextUser;

        public override string ToString()
        {
            return DataSaver.ToJson(this);
        }
    }
}
