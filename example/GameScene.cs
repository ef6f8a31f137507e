using System.Collections.Generic;
using TemplateUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.ExampleScene;

namespace Example
{
    /// <summary>
    /// The merge game's part of the example scene: the managers, the board of 14 slots, track, bin, buy and
    /// shop buttons, the panels and popups, and the prefabs they instantiate, with their inspector fields.
    /// Art is a blank placeholder named after what it shows.
    /// </summary>
    public static class GameScene
    {
        public const string StartMoney = "11";
        public const int SlotCount = 14;

        public static void Build(Transform prefabs)
        {
            var canvasObject = new GameObject("GameCanvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
            ((RectTransform)canvasObject.transform).sizeDelta = new Vector2(1080, 1920);
            var canvas = canvasObject.transform;
            var foreground = new GameObject("ForegroundCanvas", typeof(RectTransform), typeof(Canvas));

            var game = new GameObject("Game", typeof(Core_Merge), typeof(Core_Track), typeof(Core_Audio), typeof(Core_Ads), typeof(Core_Analytics),
                typeof(CharacterList), typeof(CharacterManager), typeof(GameConfig), typeof(InfoBarManager), typeof(OfflineEarningsManager),
                typeof(PlayerCurrency), typeof(PowerUps), typeof(SaveLoad), typeof(ShopManager), typeof(ShopValues), typeof(ShopVideos),
                typeof(SlotDecisions), typeof(SlotManager), typeof(SlotPositioner), typeof(Spawner), typeof(TutorialManager), typeof(UIManager),
                typeof(UnlockManager), typeof(XPManager), typeof(TrackManager), typeof(AdPopup), typeof(AnalyticsManager));

            // top bar
            var bank = Label("Bank", canvas, "0");
            var revenue = Label("RevenuePerSecond", canvas, "");
            var levelNumber = Label("LevelNumber", canvas, "1");
            var xpBar = UI("XPBar", canvas).GetComponent<RectTransform>();
            xpBar.sizeDelta = new Vector2(400, 20);
            var trailEnd = At(UI("XPTrailEnd", canvas), 0, 900);

            // board
            var track = At(UI("Track", canvas, typeof(TrackArea)), 0, -450);
            var trackHighlight = Off(Label("TrackHighlight", track.transform, "DROP ON THE TRACK").gameObject);
            At(UI("Bin", canvas, typeof(TrashArea)), 450, -850);
            Label("BinLabel", canvas.Find("Bin"), "BIN");
            var slotsParent = UI("Slots", canvas).transform;
            var slots = new List<Slot>();
            for (int i = 0; i < SlotCount; i++)
            {
                var slot = UI("Slot" + i, slotsParent, typeof(Slot)).GetComponent<Slot>();
                Set(slot, "slotNumber", i);
                slots.Add(slot);
            }

            // buttons
            var buyButton = At(UI("BuyButton", canvas, typeof(Btn_BuyItem)), 0, -700);
            Set(buyButton.GetComponent<Btn_BuyItem>(), "tutorialTag", TutorialTag.MainBuyButton,
                "priceText", Label("BuyPrice", buyButton.transform, ""), "characterImage", Picture("BuyRunner", buyButton.transform, null));
            var shopButton = At(UI("ShopButton", canvas, typeof(Btn_ShopOpen)), -400, -700);
            Label("ShopButtonLabel", shopButton.transform, "SHOP");
            var toaster = Label("FreeRunnerToaster", shopButton.transform, "FREE RUNNER!").gameObject;

            var speed = At(UI("Speed", canvas), 400, -700);
            var speedButton = Button("SpeedButton", speed.transform, "x2 SPEED", null);
            var speedTimer = Off(UI("SpeedTimer", speed.transform));
            var timerText = Label("SpeedTimerText", speedTimer.transform, "");
            var speedActive = Off(UI("SpeedActive", speed.transform, typeof(Animation)));
            Label("SpeedActiveLabel", speedActive.transform, "DOUBLE SPEED!");
            speedActive.GetComponent<Animation>().clip = Clip("SpeedActivated", 1f, WrapMode.Once);

            // panels and popups
            var shop = Off(UI("Shop", canvas));
            var shopMoney = Label("ShopMoney", shop.transform, "");
            var shopContent = UI("ShopContent", shop.transform).transform;
            var shopClose = Button("ShopClose", shop.transform, "CLOSE", null);

            var infoBar = Off(UI("InfoBar", canvas, typeof(Image)));
            var infoText = Label("InfoText", infoBar.transform, "");

            var finger = Off(UI("Finger", canvas, typeof(TutorialPointer)));
            Set(finger.GetComponent<TutorialPointer>(),
                "fingerRect", Label("FingerHand", finger.transform, "DRAG FROM HERE").rectTransform,
                "arrowRect", Label("FingerArrow", finger.transform, "TAP HERE").rectTransform);

            var newRunnerPopup = Off(UI("NewRunnerPopup", canvas));
            Label("NewRunnerTitle", newRunnerPopup.transform, "NEW RUNNER!");
            var left = Picture("NewRunnerLeft", newRunnerPopup.transform, null);
            var right = Picture("NewRunnerRight", newRunnerPopup.transform, null);
            var center = Picture("NewRunnerCenter", newRunnerPopup.transform, null);
            var runnerName = Label("NewRunnerName", newRunnerPopup.transform, "");
            var newRunnerClose = Button("NewRunnerClose", newRunnerPopup.transform, "CLOSE", null);

            var levelUpPopup = Off(UI("LevelUpPopup", canvas));
            Label("LevelUpTitle", levelUpPopup.transform, "LEVEL UP!");
            var newLevel = Label("NewLevel", levelUpPopup.transform, "");
            var slotReward = Label("SlotReward", levelUpPopup.transform, "+1 SLOT").gameObject;
            var levelUpClose = Button("LevelUpClose", levelUpPopup.transform, "OK", null);

            var offline = Off(UI("OfflinePanel", canvas));
            Label("OfflineTitle", offline.transform, "WHILE YOU WERE AWAY YOU EARNED");
            var offlineEarnings = Label("OfflineEarnings", offline.transform, "");
            var offlineCollect = Button("OfflineCollect", offline.transform, "COLLECT", null);
            var offlineDouble = Button("OfflineDouble", offline.transform, null, null);
            var offlineDoubleLabel = Label("OfflineDoubleLabel", offlineDouble.transform, "");

            var adPanel = UI("AdPanel", canvas);
            var adTitle = Label("AdTitle", adPanel.transform, "");
            var adRunner = Picture("AdRunner", adPanel.transform, null);
            var adWatch = Button("AdWatch", adPanel.transform, "WATCH", null);
            var adClose = Button("AdClose", adPanel.transform, "NO THANKS", null);

            // sound
            var audio = new GameObject("Audio", typeof(AudioSource), typeof(SFX));
            Set(audio.GetComponent<SFX>(), "audioSource", audio.GetComponent<AudioSource>(),
                "newMergeClip", Sound("NewMerge"), "mergeClip", Sound("Merge"), "speedUpClip", Sound("SpeedUp"),
                "buyRunnerClip", Sound("BuyRunner"), "crossLineClip", Sound("CrossLine"), "levelUpClip", Sound("LevelUp"));

            // the runners and the prefabs
            var characters = new List<Character>();
            for (int level = 0; ; level++)
            {
                var character = Resources.Load<Character>(string.Format("Characters/{0:00}", level));
                if (character == null) break;
                var onTrack = UI(character.Name + "OnTrack", prefabs, typeof(Image));
                onTrack.GetComponent<Image>().sprite = Art(character.Name);
                Set(character, "mergeSprite", Art(character.Name), "trackPrefab", onTrack);
                characters.Add(character);
            }

            var runner = UI("Runner", prefabs, typeof(MergeItem), typeof(Animation));
            runner.GetComponent<Animation>().playAutomatically = false;
            Set(runner.GetComponent<MergeItem>(),
                "characterImage", Picture("RunnerImage", runner.transform, null),
                "lockedObject", Off(Label("RunnerOnTrack", runner.transform, "ON TRACK").gameObject),
                "anim", runner.GetComponent<Animation>(),
                "merge", Clip("Merge", 0.5f, WrapMode.Once), "unbox", Clip("Unbox", 0.5f, WrapMode.Once),
                "leftMergeSprite", Picture("MergeLeft", Off(UI("MergeEffect", runner.transform)).transform, null),
                "rightMergeSprite", Picture("MergeRight", runner.transform.Find("MergeEffect"), null));

            var box = UI("Box", prefabs, typeof(Box));
            Label("BoxLabel", box.transform, "BOX");

            var trackItem = UI("TrackItem", prefabs, typeof(TrackItem), typeof(Animation));
            trackItem.GetComponent<Animation>().playAutomatically = false;
            Set(trackItem.GetComponent<TrackItem>(), "parentTransform", UI("TrackRunner", trackItem.transform).transform,
                "anim", trackItem.GetComponent<Animation>(), "clip", Clip("Lap", 10f, WrapMode.Loop),
                "fxTrailObject", Off(UI("Trail", trackItem.transform)));

            var floater = UI("RevenueFloater", prefabs, typeof(RevenueFloater), typeof(Text));
            Set(floater.GetComponent<RevenueFloater>(), "revText", floater.GetComponent<Text>());

            var xpTrail = UI("XPTrail", prefabs, typeof(XPTrail));
            Set(xpTrail.GetComponent<XPTrail>(), "speed", 4000f, "distanceToDestroy", 0.5f);

            var shopItem = UI("ShopItem", prefabs, typeof(ShopItem));
            var rowUnlocked = UI("RowUnlocked", shopItem.transform);
            var rowLocked = UI("RowLockedRunner", shopItem.transform);
            var rowBuy = UI("RowBuy", shopItem.transform, typeof(Btn_BuyItem));
            Set(rowBuy.GetComponent<Btn_BuyItem>(), "priceText", Label("RowPrice", rowBuy.transform, ""));
            var rowLockedButton = UI("RowLocked", shopItem.transform);
            var rowAd = Off(UI("RowAd", shopItem.transform, typeof(Btn_WatchVideoForFreeRunner)));
            Label("RowAdLabel", rowAd.transform, "FREE");
            Set(shopItem.GetComponent<ShopItem>(),
                "nameText", Label("RowName", shopItem.transform, ""),
                "unlockedCharacterObject", rowUnlocked, "lockedCharcterObject", rowLocked,
                "buyButtonObject", rowBuy, "lockedButtonObject", rowLockedButton,
                "unlockedCharacterImage", Picture("RowRunner", rowUnlocked.transform, null),
                "lockedCharacterImage", Picture("RowSilhouette", rowLocked.transform, null),
                "lockedButtonImage", Picture("RowUnlockRunner", rowLockedButton.transform, null),
                "lockedButtonLevelText", Label("RowUnlockLevel", rowLockedButton.transform, ""),
                "watchAdButton", rowAd, "buyBtn", rowBuy.GetComponent<Btn_BuyItem>());

            var xpData = Resources.Load<XPData>("XPData");

            // the managers' inspector fields
            Set(game.GetComponent<CharacterList>(), "characterList", characters);
            Set(game.GetComponent<InfoBarManager>(), "infoBarObject", infoBar, "infoText", infoText, "bgImage", infoBar.GetComponent<Image>(),
                "timeBeforeAnimOut", 1.5f, "timeAnimDuration", 0.5f, "curve", AnimationCurve.Linear(0, 1, 1, 0));
            Set(game.GetComponent<OfflineEarningsManager>(), "offlineEarningsObject", offline, "doubleEarningsBtnText", offlineDoubleLabel, "earningsText", offlineEarnings);
            Set(game.GetComponent<PlayerCurrency>(), "startMoney", StartMoney, "bankText", bank, "shopMoneyText", shopMoney, "revenuePerSecondText", revenue);
            Set(game.GetComponent<PowerUps>(), "speedButtonBuy", speedButton, "speedTimeRemaining", speedTimer, "timerText", timerText,
                "speedActivateObject", speedActive, "speedActiveObjectAnim", speedActive.GetComponent<Animation>());
            Set(game.GetComponent<ShopManager>(), "contentTransform", shopContent, "shopItemPrefab", shopItem,
                "mainBuyButton", buyButton.GetComponent<Btn_BuyItem>(), "shopTransform", shop);
            Set(game.GetComponent<ShopVideos>(), "shopToasterObject", toaster);
            Set(game.GetComponent<SlotDecisions>(), "trackDragAreaSpriteObject", trackHighlight);
            Set(game.GetComponent<SlotManager>(), "slotList", slots);
            var positioner = game.GetComponent<SlotPositioner>();
            var layouts = new[] { "four", "five", "six", "seven", "eight", "nine", "ten", "eleven", "twelve", "thirteen", "fourteen" };
            for (int count = 4; count <= SlotCount; count++) Set(positioner, layouts[count - 4] + "SlotPositions", SlotPositions(count));
            Set(game.GetComponent<Spawner>(), "spawnCharacterPrefab", runner, "boxPrefab", box, "maxToNextSpawn", 5f);
            Set(game.GetComponent<TutorialManager>(), "finger", finger.GetComponent<TutorialPointer>(), "mainBuyButton", buyButton.transform,
                "shopButton", shopButton.transform, "track", track.transform, "slot0", slots[0].transform, "slot1", slots[1].transform);
            Set(game.GetComponent<UIManager>(), "mainCanvas", canvasObject.GetComponent<Canvas>(), "foregroundCanvas", foreground.GetComponent<Canvas>(),
                "newAnimalPopup", newRunnerPopup, "characterLeftImage", left, "characterRightImage", right, "characterCenterImage", center,
                "characterName", runnerName, "closeAnimalPopupObject", newRunnerClose, "levelUpPopup", levelUpPopup, "newLevelText", newLevel,
                "slotRewardTextOject", slotReward);
            Set(game.GetComponent<UnlockManager>(), "doubleSpeedObj", speed, "shopBtnObj", shopButton);
            Set(game.GetComponent<XPManager>(), "levelNumber", levelNumber, "fillWidth", xpBar, "trailEnd", trailEnd.transform,
                "xPTrailPrefab", xpTrail, "xpData", xpData);
            Set(game.GetComponent<TrackManager>(), "trackItemPrefab", trackItem, "revenueFloaterPrefab", floater, "revenueFloaterPosition", new Vector3(0, -300, 0));
            Set(game.GetComponent<AdPopup>(), "popupObject", adPanel, "titleText", adTitle, "characterImage", adRunner);

            // the buttons' On Click lists
            var adPopup = game.GetComponent<AdPopup>();
            speedButton.GetComponent<Button>().onClick.AddListener(adPopup.ShowDoubleSpeedPopup);
            offlineDouble.GetComponent<Button>().onClick.AddListener(adPopup.ShowOfflineEarningsPopup);
            adWatch.GetComponent<Button>().onClick.AddListener(adPopup.WatchVideo);
            adClose.GetComponent<Button>().onClick.AddListener(adPopup.Close);
            shopClose.GetComponent<Button>().onClick.AddListener(game.GetComponent<ShopManager>().Close);
            offlineCollect.GetComponent<Button>().onClick.AddListener(game.GetComponent<OfflineEarningsManager>().CloseWithoutDouble);
            newRunnerClose.GetComponent<Button>().onClick.AddListener(game.GetComponent<UIManager>().CloseNewAnimalPopup);
            levelUpClose.GetComponent<Button>().onClick.AddListener(game.GetComponent<UIManager>().CloseLevelUpPopup);
        }

        /// <summary>Rows of four, from the top left.</summary>
        static List<Vector3> SlotPositions(int count)
        {
            var positions = new List<Vector3>();
            for (int i = 0; i < count; i++) positions.Add(new Vector3(-330 + i % 4 * 220, 350 - i / 4 * 220, 0));
            return positions;
        }

        static GameObject At(GameObject go, float x, float y)
        {
            ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
            return go;
        }

        static AnimationClip Clip(string name, float length, WrapMode wrapMode)
        {
            return new AnimationClip { name = name, length = length, wrapMode = wrapMode };
        }

        static AudioClip Sound(string name)
        {
            return new AudioClip { name = name };
        }
    }
}
