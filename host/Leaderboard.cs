// The Select scene's leaderboard: a button opens the menu whose ProgressTopNB posts the totals and
// lists the ranking rows (Resources/UI/RankTopItem) in the grid, with the player's own row below.
using Albevo.Net;
using Dalrero.RollingPharaoh;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void AddLeaderboard(Transform canvas)
        {
            GameObject menu = Build.Obj("LeaderboardMenu", canvas, false);
            Build.Button("Leaderboard", canvas, () => MenuManager.OpenMenu(menu));
            Build.Button("LeaderboardClose", menu.transform, () => MenuManager.CloseMenu(menu));

            GameObject view = Build.Obj("RankScrollView", menu.transform);
            Build.Add<ScrollRect>(view);
            GameObject content = Build.Obj("RankContent", view.transform);
            GameObject grid = Build.Obj("RankGrid", content.transform);
            Build.Add<GridLayoutGroup>(grid, "m_CellSize", new Vector2(600, 60));

            RankTopItem rowPrefab = Resources.Load<RankTopItem>("UI/RankTopItem");
            RankTopItem userRow = UnityEngine.Object.Instantiate(rowPrefab, menu.transform);
            userRow.name = "UserRankItem";
            Build.Add<ProgressTopNB>(menu, "scrollRectContent", content.transform, "gridLayoutTran", grid.transform,
                "staticUserItem", userRow, "rankTopItemPrefab", rowPrefab);
        }
    }
}
