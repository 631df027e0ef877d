// The Game scene's star-reward cards: CardRewardAnimation, which the victory menu shows when a
// victory owes hint, resurrect or stage-unlock cards.
using Dalrero.RollingPharaoh;
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The reward panel, inactive until a victory owes cards: a card group per reward (hint,
        /// resurrect, stage unlock, in CardRewardAnimation's order) flying to its counter, and the
        /// receive buttons. Joined to the canvas's VictoryMenu, so call it after that is built.
        /// </summary>
        static void AddCardReward(Transform canvas)
        {
            GameObject root = Build.Obj("CardReward", canvas, false);
            GameObject intro = Build.Label("CardRewardIntro", root.transform, "Star reward", false).gameObject;
            GameObject buttons = Build.Obj("CardRewardButtons", root.transform, false);
            CardRewardAnimation reward = Build.Add<CardRewardAnimation>(root, "buttonsRoot", buttons, "cardsIntro", intro);
            UnityEvent onFlyFinish = EventOf(reward.OnFlyComplete);
            var cardObjs = new GameObject[3];
            for (int i = 0; i < cardObjs.Length; i++)
            {
                Transform counter = Build.Add<CardNumShower>(Build.Label("Reward" + CounterTypes[i], root.transform).gameObject,
                    "textType", CounterTypes[i]).transform;
                cardObjs[i] = AddCardItem("Reward" + CardTypes[i], root.transform, CardTypes[i], counter, 2, null, false, onFlyFinish).gameObject;
            }
            EngineHost.Set(reward, "cardObjs", cardObjs);
            Build.Button("ReceiveReward", buttons.transform, reward.GetCurCard);
            AddAdButton("ReceiveRewardDouble", buttons.transform, "StarRewardDouble", 4, reward.AdDouble, true);
            EngineHost.Set(canvas.GetComponentInChildren<VictoryMenu>(), "cardRewardAnimation", reward);
        }
    }
}
