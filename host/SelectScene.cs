// Builder of the Select scene: the stage buttons with their level and unlock menus, the card
// counters, the store, the skin carousel, the free-card ad menu, the daily card box and the
// leaderboard.
using Dalrero.Generic;
using Dalrero.RollingPharaoh;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// CardTypes[i] and CounterTypes[i] name the same card, and the counters array follows
        /// CounterTypes, so counters[i] is the counter for CardTypes[i]. AddCardReward loops over
        /// only the first three, leaving out Undo.
        /// </summary>
        static readonly CardType[] CardTypes = { CardType.Hint, CardType.Resurgence, CardType.StageUnlock, CardType.Undo };
        static readonly TextShower.TextType[] CounterTypes = { TextShower.TextType.HintCard, TextShower.TextType.ResurrectCard,
            TextShower.TextType.StageUnlockCard, TextShower.TextType.UndoCard };

        /// <summary>
        /// The counters are built before AddFreeCards and AddCardBox, which need them. AddBackKeys
        /// comes last and is given the names of close buttons, all of which are built above it.
        /// </summary>
        static void BuildSelect()
        {
            // The UI camera: orthographic, one unit a screen pixel, as the carousel's drags read it.
            Build.Add<Camera>(Build.Obj("Main Camera"), "m_Orthographic", true, "m_OrthographicSize", Screen.height / 2f);
            Transform canvas = Build.Canvas();
            UIEvents ui = Build.Add<UIEvents>(Build.Obj("UIEvents", canvas));
            // The four card managers share one root object.
            GameObject cardManagers = Build.Obj("CardManagers");
            Build.Add<HintManager>(cardManagers);
            Build.Add<ResurrectManager>(cardManagers);
            Build.Add<BigStageUnlockCard>(cardManagers);
            Build.Add<UndoCard>(cardManagers);
            Build.Add<MessageManager>(Build.Obj("MessageManager", canvas), "messageText", Build.Label("Message", canvas, "", false));

            // The totals and the card counters the reward cards fly to.
            Build.Add<TextShower>(Build.Label("TotalStar", canvas).gameObject, "textType", TextShower.TextType.TotalStar);
            // Each counter is a label named after its type with a child Image; CardNumShower gets
            // that image's transform, and the array keeps the counter's transform as the target
            // the reward cards fly to.
            var counters = new Transform[CounterTypes.Length];
            for (int i = 0; i < counters.Length; i++)
            {
                GameObject counter = Build.Label(CounterTypes[i].ToString(), canvas).gameObject;
                Image image = Build.Add<Image>(Build.Obj(CounterTypes[i] + "Image", counter.transform));
                counters[i] = Build.Add<CardNumShower>(counter, "textType", CounterTypes[i], "cardImageTran", image.transform).transform;
            }

            AddStages(canvas, ui);
            AddStore(canvas, ui);
            AddSkins(canvas);
            AddFreeCards(canvas, counters);
            AddCardBox(canvas, counters);
            AddLeaderboard(canvas);
            AddQuitMenu(canvas);
            AddBackKeys(canvas, "LevelMenuClose", "StageUnlockClose", "CloseStore", "CloseNoviceGift", "CloseSkins", "CloseFreeCard", "CloseCardBox", "LeaderboardClose");
        }

        /// <summary>Ten stage buttons, the level menu of the chosen stage and the unlock menu of a locked one.</summary>
        static void AddStages(Transform canvas, UIEvents ui)
        {
            // The level menu starts inactive and holds LevelsPerStage buttons numbered from 1,
            // each with three inactive star labels under its own root; a click calls that button's
            // SmallLevelButton.OpenLevel.
            GameObject levelMenu = Build.Obj("LevelMenu", canvas, false);
            for (int i = 1; i <= StageManager.LevelsPerStage; i++)
            {
                Button button = Build.Button("Level" + i, levelMenu.transform);
                GameObject starsRoot = Build.Obj("Level" + i + "Stars", button.transform);
                var stars = new GameObject[3];
                for (int s = 0; s < stars.Length; s++)
                {
                    stars[s] = Build.Label("Level" + i + "Star" + (s + 1), starsRoot.transform, "*", false).gameObject;
                }
                SmallLevelButton level = Build.Add<SmallLevelButton>(button.gameObject, "smallLevel", i, "starObjsRoot", starsRoot, "starObjs", stars);
                button.onClick.AddListener(level.OpenLevel);
            }
            Build.Button("LevelMenuClose", levelMenu.transform, () => ui.CloseMenu(levelMenu));

            GameObject unlockMenu = Build.Obj("StageUnlockMenu", canvas, false);
            Build.Button("UseUnlockCard", unlockMenu.transform, ui.UseUnlockCard);
            // An ad can unlock the stage in place of a card; its key index is 1.
            AddAdButton("UnlockByAd", unlockMenu.transform, "StageUnlock", 1, ui.UnlockByAd);
            Build.Button("StageUnlockClose", unlockMenu.transform, () => ui.CloseMenu(unlockMenu));

            // The cast holds because the canvas has a RectTransform, so Obj gives StageContent one
            // too.
            RectTransform content = (RectTransform)Build.Obj("StageContent", canvas).transform;
            // stageX[i - 1] is the content's x for stage i, 600 apart to the left: stage 1 at 0,
            // stage 2 at -600, stage 10 at -5400.
            var stageX = new float[10];
            for (int i = 1; i <= stageX.Length; i++)
            {
                stageX[i - 1] = -600f * (i - 1);
                Button button = Build.Button("Stage" + i, content);
                // The label's text is the stage index; TextShower turns it into the stars the stage needs.
                Build.Add<TextShower>(Build.Label("Stage" + i + "Star", button.transform, i.ToString()).gameObject,
                    "textType", TextShower.TextType.StageUnlockStar);
                // Every stage button shares the one level menu and unlock menu; its time label
                // starts inactive and its lock label active.
                Build.Add<BigStageButton>(button.gameObject, "stageIndex", i,
                    "unlockTimeText", Build.Label("Stage" + i + "Time", button.transform, "", false),
                    "lockedImage", Build.Label("Stage" + i + "Lock", button.transform, "locked").gameObject,
                    "levelMenu", levelMenu, "stageUnlockMenu", unlockMenu);
            }
            // SetBigSelectPosition gets the content and the ten x positions.
            Build.Add<SetBigSelectPosition>(content.gameObject, "stageContent", content, "stageXPosition", stageX);

            GameObject dropdown = Build.Obj("LevelDropdown", canvas);
            // The caption is a child label; the next and last buttons below sit on the canvas and
            // call DropdownLabels.
            Build.Add<Dropdown>(dropdown, "m_CaptionText", Build.Label("LevelDropdownLabel", dropdown.transform));
            DropdownLabels labels = Build.Add<DropdownLabels>(dropdown);
            Build.Button("DropdownNext", canvas, labels.NextLevel);
            Build.Button("DropdownLast", canvas, labels.LastLevel);
        }

        /// <summary>
        /// An ad button: the AdButton on a holder with its button and countdown text. With
        /// noAdChance, NoAd may skip the ad.
        /// </summary>
        static AdButton AddAdButton(string name, Transform parent, string buttonTag, int keyIndex, UnityAction onAdShown, bool noAdChance = false)
        {
            // The holder carries AdButton and the countdown text; the button and its label are
            // children of it.
            GameObject holder = Build.Obj(name + "Holder", parent);
            Button button = Build.Button(name, holder.transform);
            // The label reads "Double (ad)" with noAdChance and "Ad" otherwise.
            Text label = Build.Label(name + "Text", button.transform, noAdChance ? "Double (ad)" : "Ad");
            // Both key names end in keyIndex, so buttons with the same index would share their
            // count and reset time.
            AdButton ad = Build.Add<AdButton>(holder, "AdSawCountKeyName", "AdButton_AdSawCount" + keyIndex,
                "AdResetStartTimeKeyName", "AdButton_AdResetStartTime" + keyIndex, "buttonTag", buttonTag,
                "timeShowText", Build.Label(name + "Time", holder.transform, "", false), "showAdButton", button, "onAdShown", EventOf(onAdShown));
            if (noAdChance)
            {
                // NoAd gets a LanguageSimpleText added to the button's label.
                Build.Add<NoAd>(holder, "languageText", Build.Add<LanguageSimpleText>(label.gameObject));
            }
            return ad;
        }

        /// <summary>The store (card purchases and a limited pack) and the novice gift, under StoreManager.</summary>
        static void AddStore(Transform canvas, UIEvents ui)
        {
            // StoreManager on the Store object gets both menus, which start inactive; the open
            // buttons sit on the canvas and the close buttons inside their menus.
            GameObject store = Build.Obj("Store", canvas);
            GameObject menu = Build.Obj("StoreMenu", store.transform, false);
            GameObject gift = Build.Obj("NoviceGiftMenu", store.transform, false);
            Build.Add<StoreManager>(store, "storeMenu", menu, "noviceGiftMenu", gift);
            Build.Button("OpenStore", canvas, ui.OpenStore);
            Build.Button("OpenNoviceGift", canvas, ui.OpenNoviceGift);
            Build.Button("CloseStore", menu.transform, ui.CloseStore);
            Build.Button("CloseNoviceGift", gift.transform, ui.CloseNoviceGift);

            // One purchase row per card type, Undo included: a NumberField starting at "1", kept
            // within 1 to 99, with minus and plus buttons, and a CardPurchase with cardPrice 100
            // and its price label.
            foreach (CardType type in CardTypes)
            {
                GameObject field = Build.Obj(type + "Number", menu.transform);
                NumberField number = Build.Add<NumberField>(field, "inputField", Build.Add<InputField>(field, "m_Text", "1"),
                    "subtractButton", Build.Button(type + "Minus", field.transform), "plusButton", Build.Button(type + "Plus", field.transform),
                    "minValue", 1, "maxValue", 99);
                Build.Add<CardPurchase>(Build.Button("Buy" + type, menu.transform).gameObject, "cardType", type, "numberField", number,
                    "cardPrice", 100, "moneyText", Build.Label(type + "Price", menu.transform, "￥1  "));
            }
            // The pack (button ID 1) can be bought three times for 600 and gives 5 hint, 5
            // resurrect and 2 stage-unlock cards; the novice gift (ID 2) can be bought once for
            // 100 and gives 3 hint and 3 undo cards.
            PurchaseButton pack = AddPack("BuyPack", menu.transform, 1, 3, new PurchaseInfo
            {
                totalPrice = 600,
                items = new[] { new ItemPurchased(CardType.Hint, 5), new ItemPurchased(CardType.Resurgence, 5), new ItemPurchased(CardType.StageUnlock, 2) },
            });
            AddPack("BuyNoviceGift", gift.transform, 2, 1, new PurchaseInfo
            {
                totalPrice = 100,
                items = new[] { new ItemPurchased(CardType.Hint, 3), new ItemPurchased(CardType.Undo, 3) },
            });
            // "I have paid" checks the pending orders; cancel drops them.
            Build.Button("CheckPayment", menu.transform, pack.CheckOnce);
            // Both payment buttons call methods of the pack's PurchaseButton.
            Build.Button("CancelPayment", menu.transform, pack.CancelAllPayment);
        }

        static PurchaseButton AddPack(string name, Transform parent, int id, int maxTimes, PurchaseInfo info)
        {
            // PurchaseTimeShower sits on a label beside the button and formats with "Left: {0}".
            PurchaseButton button = Build.Add<PurchaseButton>(Build.Button(name, parent).gameObject, "buttonID", id, "maxPurchaseTime", maxTimes, "purchaseInfo", info);
            Build.Add<PurchaseTimeShower>(Build.Label(name + "Left", parent).gameObject, "purchaseButton", button, "format", "Left: {0}");
            return button;
        }

        /// <summary>
        /// The skin menu: the carousel (PharaohLayout over an AlbevoScrollRect, one slot per skin,
        /// 100 pixels of drag apart) and the buy / use buttons of the skin shown.
        /// </summary>
        static void AddSkins(Transform canvas)
        {
            // Three skins: the default with no price set, Gold at 600 and Jade at 1200, each with
            // Chinese and English intro and skill texts.
            var skins = new[]
            {
                new PharaohButtonGroup.PharaohInfo { name = PharaohPrefabManager.DefaultName, introC = "经典法老", introE = "The classic pharaoh", skillC = "无", skillE = "None" },
                new PharaohButtonGroup.PharaohInfo { name = "Gold", price = 600, introC = "黄金法老", introE = "The golden pharaoh", skillC = "闪闪发光", skillE = "Shines" },
                new PharaohButtonGroup.PharaohInfo { name = "Jade", price = 1200, introC = "玉石法老", introE = "The jade pharaoh", skillC = "温润如玉", skillE = "Smooth as jade" },
            };
            // With three skins, maxValue is 100 * 2 = 200 and divNum is 3.
            const float stop = 100f;
            GameObject menu = Build.Obj("SkinMenu", canvas, false);
            Build.Button("OpenSkins", canvas, () => MenuManager.OpenMenu(menu));
            Build.Button("CloseSkins", menu.transform, () => MenuManager.CloseMenu(menu));

            GameObject group = Build.Obj("SkinButtons", menu.transform);
            Button buy = Build.Button("BuySkin", group.transform);
            Button use = Build.Button("UseSkin", group.transform);
            Build.Label("UseSkinText", use.transform, "Use");
            // PharaohButtonGroup gets the buy and use buttons, the in-use label, the price, intro
            // and skill texts, the menu root and the skin list.
            PharaohButtonGroup buttons = Build.Add<PharaohButtonGroup>(group, "purchaseButton", buy, "lockButton", use,
                "lockedStatusObj", Build.Label("SkinInUse", group.transform, "In use").gameObject,
                "priceText", Build.Label("SkinPrice", buy.transform),
                "introText", Build.Add<LanguageSimpleText>(Build.Label("SkinIntro", group.transform).gameObject),
                "skillText", Build.Add<LanguageSimpleText>(Build.Label("SkinSkill", group.transform).gameObject),
                "rootTran", menu.transform, "allPharaohs", skins);

            // The slot starts inactive and is given to PharaohLayout as pharaohParentPrefab.
            GameObject slot = Build.Obj("SkinSlot", menu.transform, false);
            GameObject center = Build.Obj("SkinCenter", menu.transform);
            GameObject carousel = Build.Obj("SkinCarousel", menu.transform);
            // The event exists before AlbevoScrollRect so it can be the serialized onValueChanged;
            // it is wired to layout.MoveTo only once the layout is made.
            var onValueChanged = new Scrollbar.ScrollEvent();
            AlbevoScrollRect scroll = Build.Add<AlbevoScrollRect>(carousel, "maxValue", stop * (skins.Length - 1), "divNum", skins.Length,
                "overflowRate", 0.2f, "drag", 3000f, "onValueChanged", onValueChanged);
            PharaohLayout layout = Build.Add<PharaohLayout>(carousel, "scrollRect", scroll, "centerTran", center.transform, "oneDivDis", stop,
                "pharaohButtonGroup", buttons, "pharaohParentPrefab", slot.transform);
            onValueChanged.AddListener(layout.MoveTo);
        }

        /// <summary>
        /// A reward card group, inactive: its cards jump to the counter and are credited on landing
        /// (or when it is disabled first).
        /// </summary>
        static CardGetButton AddCardItem(string name, Transform parent, CardType type, Transform target, int cardCount,
            GameObject receiveButtons, bool destroyAfterFly, UnityEvent onFlyFinish)
        {
            // The group and each of its cardCount card images start inactive.
            GameObject item = Build.Obj(name, parent, false);
            var cards = new GameObject[cardCount];
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i] = Build.Obj(name + i, item.transform, false);
                Build.Add<Image>(cards[i]);
            }
            // A null onFlyFinish is replaced by an empty UnityEvent, so the field is never null.
            return Build.Add<CardGetButton>(item, "cardType", type, "cards", cards, "receiveButtonsRoot", receiveButtons,
                "targetTran", target, "destroySelfAfterFly", destroyAfterFly, "onFlyFinish", onFlyFinish ?? new UnityEvent());
        }

        /// <summary>The free-card menu: each ad seen flies a random card (AdRewardRandomCard) to its counter.</summary>
        static void AddFreeCards(Transform canvas, Transform[] counters)
        {
            GameObject menu = Build.Obj("FreeCardMenu", canvas, false);
            Build.Button("OpenFreeCard", canvas, () => MenuManager.OpenMenu(menu));
            Build.Button("CloseFreeCard", menu.transform, () => MenuManager.CloseMenu(menu));
            // One group per card type, each with one card, no receive buttons, destroyed after
            // flying, and flying to counters[i].
            var cardsInfo = new SignInMenu.CardInfo[CardTypes.Length];
            for (int i = 0; i < cardsInfo.Length; i++)
            {
                cardsInfo[i] = new SignInMenu.CardInfo
                {
                    cardItem = AddCardItem("Free" + CardTypes[i], menu.transform, CardTypes[i], counters[i], 1, null, true, null),
                };
            }
            AdRewardRandomCard reward = Build.Add<AdRewardRandomCard>(menu, "cardsInfo", cardsInfo);
            // The ad's shown event calls GetReward; its key index is 2.
            AddAdButton("WatchAd", menu.transform, "FreeCard", 2, reward.GetReward);
        }

        /// <summary>
        /// The daily card box (SignInMenu): a treasure shows a card, received once or, after an ad,
        /// twice; the scene gives that ad a chance of being skipped (NoAdGain, NoAd).
        /// </summary>
        static void AddCardBox(Transform canvas, Transform[] counters)
        {
            GameObject box = Build.Obj("CardBoxMenu", canvas, false);
            GameObject treasures = Build.Obj("Treasures", box.transform);
            GameObject buttons = Build.Obj("CardBoxButtons", box.transform);
            // This one event is shared by all four groups, so cards landing from any of them close
            // the box menu.
            UnityEvent onFlyFinish = EventOf(() => MenuManager.CloseMenu(box));
            // Each group has two cards, shares the receive buttons and is kept after flying.
            var cardsInfo = new SignInMenu.CardInfo[CardTypes.Length];
            for (int i = 0; i < cardsInfo.Length; i++)
            {
                cardsInfo[i] = new SignInMenu.CardInfo
                {
                    cardItem = AddCardItem("Box" + CardTypes[i], box.transform, CardTypes[i], counters[i], 2, buttons, false, onFlyFinish),
                };
            }
            GameObject signInObj = Build.Obj("SignInMenu", canvas);
            // NoAdGain sits on the SignInMenu object with a probability of 0.3.
            Build.Add<NoAdGain>(signInObj, "noAdProbability", 0.3f);
            SignInMenu signIn = Build.Add<SignInMenu>(signInObj, "cardBoxMenu", box, "treasuresRoot", treasures, "cardsInfo", cardsInfo);
            // Three treasure buttons; index is copied on each pass so each lambda keeps its own
            // value, since otherwise they would all share the loop variable and see 3.
            for (int i = 0; i < 3; i++)
            {
                int index = i;
                Build.Button("Treasure" + i, treasures.transform, () => signIn.OpenTreasure(index));
            }
            // Receive takes the card once; the ad button, key index 3 with noAdChance, calls
            // ReceiveAdDouble.
            Build.Button("Receive", buttons.transform, signIn.Receive);
            AddAdButton("ReceiveDouble", buttons.transform, "CardBoxDouble", 3, signIn.ReceiveAdDouble, true);
            Build.Button("CloseCardBox", box.transform, () => MenuManager.CloseMenu(box));
        }
    }
}
