/*
 * Serializable leaderboard payload with the same layout as ProgressTopInfo, except that each entry
 * holds step, minTime and username; ToString renders it as JSON.
 */
using UnityEngine;

namespace Albevo.Net
{
    [System.Serializable]
    public class SceneTopItemInfo
    {
        public int step;
        public int minTime;
        public string username;
    }

    [System.Serializable]
    public class SceneTopInfo
    {
        public int userRank;
        public int totalCount;
        public SceneTopItemInfo[] top;

        public SceneTopItemInfo prevUser;
        public SceneTopItemInfo nextUser;

        public override string ToString()
        {
            return DataSaver.ToJson(this);
        }
    }
}
