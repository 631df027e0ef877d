// The Select scene's jobs (J6 stages and levels, J8 skins, J9 store and payment, J10 rewarded ads,
// J11 star rewards) as a player drives them, and the rules they rest on.
using System.Text.RegularExpressions;
using Albevo;
using Dalrero.RollingPharaoh;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SelectTests : EngineTest
    {
        static int Cards(CardType type)
        {
            // Reads the count from the card instance that BaseCard returns for that type.
            return BaseCard.GetCardInstance(type).CardNum;
        }

        static int TotalCards()
        {
            // Sums the four card types, for the cases where a reward may land on any of them.
            return Cards(CardType.Hint) + Cards(CardType.Resurgence) + Cards(CardType.StageUnlock) + Cards(CardType.Undo);
        }

        static bool Usable(string name)
        {
            return EngineHost.Find(name).GetComponent<Button>().interactable;
        }

        /// <summary>The newest order PayManager keeps pending, or null.</summary>
        static string PendingOrder()
        {
            // Captures every orderNo value in the saved PayManager_PayInfo JSON. The last match is
            // taken as the newest order, and no match means nothing is pending.
            MatchCollection orders = Regex.Matches(PlayerPrefs.GetString("PayManager_PayInfo"), "\"orderNo\":\"(\\w+)\"");
            return orders.Count > 0 ? orders[orders.Count - 1].Groups[1].Value : null;
        }

        /// <summary>The billing service marks the pending order paid; PayManager's next check grants it.</summary>
        void PayPendingOrder()
        {
            // MarkPaid must return true for the order found. The half-second wait lets
            // PayManager's check run before the test reads the counts.
            Assert.True(HttpClient.MarkPaid(PendingOrder()));
            Wait(0.5f);
        }

        void WaitForAds(int count)
        {
            // Polls until at least count completions are logged and gives up after 100 rounds of
            // 0.05 s, five seconds in all, so a missing ad fails the asserts that follow instead
            // of hanging.
            for (int i = 0; i < 100 && Log.FindAll(l => l.Contains("rewarded video completed")).Count < count; i++)
            {
                Wait(0.05f);
            }
        }

        void WinLevel()
        {
            // Up, right, right, down is the four-roll solution of level 1, the URRD with step 4
            // that ServerTests finds uploaded. The wait covers the victory sequence.
            Do("swipe up", "swipe right", "swipe right", "swipe down", "wait 3");
        }

        [Fact]
        public void J6_AStageOpensByCardAndItsLevelButtonStartsTheLevel()
        {
            // Level 7 is marked passed with 2 stars and 9 steps. The clicks below open it as
            // Level2 of Stage2, which is why CurLevel ends as 7.
            UserData.SetPassData(7, 2, 9, 5000);
            Load("Select");
            Assert.True(Active("Stage2Lock"));
            Do("click Stage2");
            Assert.True(Active("StageUnlockMenu"));
            Do("click UseUnlockCard", "wait 0.5");
            Assert.False(Active("Stage2Lock"));
            // A card opens the stage for an hour. The pattern also accepts 59:5x, in case the
            // clock has ticked before the text is read.
            Assert.Matches("^(1:00:00|59:5\\d)$", TextOf("Stage2Time"));
            // One card is spent, leaving 9.
            Assert.Equal(9, Cards(CardType.StageUnlock));

            Do("click Stage2");
            Assert.True(Active("Level2Star2"));
            Assert.False(Active("Level2Star3") || Active("Level1Star1"));
            // The dropdown label is parsed as a number, and DropdownNext must show the next one.
            int shown = int.Parse(TextOf("LevelDropdownLabel"));
            Do("click DropdownNext");
            Assert.Equal((shown + 1).ToString(), TextOf("LevelDropdownLabel"));
            Do("click Level2", "wait 1");
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(7, ClassicalModeOrder.CurLevel);
        }

        [Fact]
        public void StagesOpenByStarsOrForAWhileByCardOrAd()
        {
            // Four levels at 3 stars each make the 12 total stars read below. That opens stage 2
            // but neither stage 3 nor stage 4.
            for (int level = 1; level <= 4; level++)
            {
                UserData.SetPassData(level, 3, 4, 1000);
            }
            // Stage 4's card was used 3601 s ago, one second past the hour, so that stage is
            // locked again. Stage 5's card was used 3000 s ago, which leaves 600 s, shown as
            // 10:00.
            PlayerPrefs.SetInt("timeOnUseCard4", TimeShower.GetTimestamp() - 3601);
            PlayerPrefs.SetInt("timeOnUseCard5", TimeShower.GetTimestamp() - 3000);
            PlayerPrefs.SetInt(ClassicalModeOrder.LastLevelKeyName, 7);
            Load("Select");
            // With the last level at 7, the stage strip opens scrolled to x = -600.
            Assert.Equal(-600f, ((RectTransform)EngineHost.Find("StageContent").transform).anchoredPosition.x);
            Assert.Equal("12", TextOf("TotalStar"));
            Assert.False(Active("Stage2Lock"));
            Assert.True(Active("Stage3Lock") && Active("Stage4Lock"));
            Assert.False(Active("Stage5Lock"));
            Assert.Matches("^(10:00|09:5\\d)$", TextOf("Stage5Time"));

            // An ad opens the stage for 15 minutes instead of a card's hour. The remaining time is
            // read again after a reload and still matches.
            Do("click Stage3", "click UnlockByAd", "wait 1.5");
            Assert.False(Active("Stage3Lock"));
            Assert.Matches("^(15:00|14:5\\d)$", TextOf("Stage3Time"));
            Load("Select");
            Assert.Matches("^(15:00|14:5\\d)$", TextOf("Stage3Time"));

            // With no cards left, UseUnlockCard leaves stage 4 locked and the count at 0.
            BigStageUnlockCard.Instance.CardNum = 0;
            Do("click Stage4", "click UseUnlockCard");
            Assert.True(Active("Stage4Lock"));
            Assert.Equal(0, Cards(CardType.StageUnlock));
        }

        [Fact]
        public void J8_ABoughtSkinCanBeChosenAndIsUsedInTheGame()
        {
            Load("Select");
            Do("click OpenSkins");
            Assert.True(Active("SkinInUse"));
            // Dragging the carousel 100 units brings up the next skin. Its intro is accepted in
            // either language because the test does not set one.
            Do("drag SkinCarousel 100 0");
            Assert.Contains(TextOf("SkinIntro"), new[] { "黄金法老", "The golden pharaoh" });
            // Buying only places an order, so BuySkin stays until the order is paid.
            Do("click BuySkin", "wait 1");
            Assert.True(Active("BuySkin"));
            PayPendingOrder();
            Assert.False(Active("BuySkin"));
            // Choosing the skin makes Gold current, and the next level's player model uses its
            // material.
            Do("click UseSkin");
            Assert.True(Active("SkinInUse"));
            Assert.Equal("Gold", PharaohPrefabManager.CurPharaohName);

            Play(1);
            MeshRenderer model = PlayerController.Instance.WholePlayer.GetComponentInChildren<MeshRenderer>();
            Assert.Same(Resources.Load<Material>("Pharaohs/Gold/PlayerMat"), model.sharedMaterial);
            // The skin in use is set back to the default so that later tests start with it.
            PharaohOwnManager.UsingName = PharaohPrefabManager.DefaultName;
        }

        [Fact]
        public void J9_CardsAndPacksAreGrantedOnlyWhenPaid()
        {
            Load("Select");
            // Typing 3 and pressing HintPlus gives a quantity of 4: the price shows ￥4, and the
            // paid order raises hints from 10 to 14.
            Do("click OpenStore", "type HintNumber 3", "click HintPlus");
            Assert.Equal("￥4  ", TextOf("HintPrice"));
            Do("click BuyHint", "wait 1");
            // Before payment the count has not moved.
            Assert.Equal(10, Cards(CardType.Hint));
            PayPendingOrder();
            Assert.Equal(14, Cards(CardType.Hint));

            Do("click BuyPack");
            PayPendingOrder();
            // One pack adds 5 hints, taking them from 14 to 19, and leaves 2 purchases of it.
            Assert.Equal(new[] { 19, 15, 12 }, new[] { Cards(CardType.Hint), Cards(CardType.Resurgence), Cards(CardType.StageUnlock) });
            Assert.Equal("Left: 2", TextOf("BuyPackLeft"));
        }

        [Fact]
        public void ASecondOrderCancelsThePendingOneAndAKeptOrderIsCheckedAfterALoad()
        {
            Load("Select");
            // BuyUndo leaves an order pending. BuyPack while that order waits logs the
            // uncompleted-order message and clears the pending order.
            Do("click OpenStore", "click BuyUndo");
            string cancelled = PendingOrder();
            Do("click BuyPack");
            Assert.Contains(Log, l => l.Contains("你有未完成订单") || l.Contains("uncompleted orders"));
            Assert.Null(PendingOrder());
            // Paying the cancelled order afterwards grants nothing: the undo count is 10 here, and
            // the kept order below makes it 11.
            HttpClient.MarkPaid(cancelled);
            Wait(1);
            Assert.Equal(10, Cards(CardType.Undo));

            Do("click BuyUndo");
            string kept = PendingOrder();
            // The kept order survives a scene load. CheckPayment then grants it and clears it from
            // storage.
            Load("Select");
            HttpClient.MarkPaid(kept);
            Do("click OpenStore", "click CheckPayment");
            Assert.Equal(11, Cards(CardType.Undo));
            Assert.Null(PendingOrder());
        }

        [Fact]
        public void ALimitedPackStopsAtItsLimit()
        {
            // Two of the pack's three purchases are marked as already made, so the store shows one
            // left.
            PlayerPrefs.SetInt("PurchaseButton_Time_1", 2);
            Load("Select");
            Do("click OpenStore");
            Assert.Equal("Left: 1", TextOf("BuyPackLeft"));
            Do("click BuyPack");
            PayPendingOrder();
            Assert.Equal("Left: 0", TextOf("BuyPackLeft"));
            Assert.False(Usable("BuyPack"));
            // Once the limit is reached a click places no order, and a fresh load keeps the button
            // disabled.
            Do("click BuyPack");
            Assert.Null(PendingOrder());

            Load("Select");
            Do("click OpenStore");
            Assert.False(Usable("BuyPack"));
        }

        [Fact]
        public void J10_AdCardsFlyToTheCountersEvenWhenTheMenuClosesEarly()
        {
            Load("Select");
            int before = TotalCards();
            Do("click OpenFreeCard");
            Assert.True(Active("WatchAd"));
            Do("click WatchAd");
            // The ad has completed but the cards are still flying, so the total moves only after a
            // further 1.5 s.
            WaitForAds(1);
            Assert.Equal(before, TotalCards());
            Wait(1.5f);
            Assert.Equal(before + 1, TotalCards());

            Do("click WatchAd");
            WaitForAds(2);
            // Closing the menu right after the second ad still credits that card within 0.1 s.
            Do("click CloseFreeCard", "wait 0.1");
            Assert.False(Active("FreeCardMenu"));
            Assert.Equal(before + 2, TotalCards());
        }

        [Fact]
        public void AnAdButtonCoolsDownAfterItsViewsAndNoAdSkipsTheVideo()
        {
            Load("Select");
            Do("click OpenFreeCard");
            // Three views exhaust the button, which then shows a ten-minute cooldown. A fourth
            // click starts no video.
            for (int i = 1; i <= 3; i++)
            {
                Do("click WatchAd");
                WaitForAds(i);
            }
            Assert.False(Usable("WatchAd"));
            Assert.Matches("^(10:00|09:5\\d)$", TextOf("WatchAdTime"));
            Do("click WatchAd", "wait 1.5");
            Assert.Equal(3, Log.FindAll(l => l.Contains("rewarded video started")).Count);

            // The reset time is put 601 s back, just past the 600 s cooldown. LoadScene takes
            // effect on the next frame, so the 1/60 s wait lets the new scene start before
            // NoAdProbability is set to 1.
            PlayerPrefs.SetInt("AdButton_AdResetStartTime2", TimeShower.GetTimestamp() - 601);
            SceneManager.LoadScene("Select");
            Wait(1f / 60);
            NoAd.NoAdProbability = 1f;
            Wait(0.5f);
            Do("click OpenFreeCard");
            Assert.True(Usable("WatchAd"));
            Assert.False(Active("WatchAdTime"));

            int before = TotalCards();
            // With no ad shown, ReceiveDouble still doubles Treasure0's card to two, and no
            // CardBoxDouble ad event is logged.
            Do("click Treasure0", "click ReceiveDouble", "wait 2");
            Assert.Equal(before + 2, TotalCards());
            Assert.DoesNotContain(Log, l => l.Contains("OnSeeAd CardBoxDouble"));
        }

        [Fact]
        public void J11_StarRewardCardsAfterAPerfectLevelAreCreditedOnce()
        {
            Play(1);
            WinLevel();
            // A perfect level 1 offers hint and resurgence cards but no stage unlock card, and
            // receiving them takes hints and resurgence to 11.
            Assert.True(Active("RewardHint") && Active("RewardResurgence"));
            Assert.False(Active("RewardStageUnlock"));
            Do("click ReceiveReward", "wait 3");
            Assert.Equal(new[] { 11, 11, 10 }, new[] { Cards(CardType.Hint), Cards(CardType.Resurgence), Cards(CardType.StageUnlock) });

            Do("click Replay", "wait 2");
            // Winning the same level again offers nothing, and hints stay at 11.
            WinLevel();
            Assert.False(Active("CardReward"));
            Assert.Equal(11, Cards(CardType.Hint));

            // A reward left through Home is granted when the next scene loads.
            UserData.SetPassData(2, 3, 6, 1000);
            // Level 2 now has 3 stars, so a hint reward is pending. Leaving through Home credits
            // it and takes hints to 12.
            Do("click Home", "wait 1");
            Assert.Equal(12, Cards(CardType.Hint));
        }

        [Fact]
        public void TheCardBoxAndStarRewardsGiveOnlyOnce()
        {
            Load("Select");
            // The card box opens by itself on this first Select load. After one Receive it does
            // not open again.
            Assert.True(Active("CardBoxMenu"));
            int before = TotalCards();
            Do("click Treasure2", "click Receive", "wait 2");
            Assert.Equal(before + 1, TotalCards());
            Load("Select");
            Assert.False(Active("CardBoxMenu"));

            // Five levels at 3 stars each give exactly one stage unlock card as a star reward.
            for (int level = 1; level <= 5; level++)
            {
                UserData.SetPassData(level, 3, 4, 1000);
            }
            BaseCard unlock = BigStageUnlockCard.Instance;
            int cards = unlock.CardNum;
            Assert.Equal(1, unlock.GetStarReward());
            // Two calls grant that reward once, and afterwards GetStarReward reports none left.
            unlock.StarRewardCards();
            unlock.StarRewardCards();
            Assert.Equal(cards + 1, unlock.CardNum);
            Assert.Equal(0, unlock.GetStarReward());
        }
    }
}
