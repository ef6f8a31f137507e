/*
 * Plays the merge game through World's typed commands ("click", "drag", "type") and Engine's
 * simulated frames and seconds, then checks the game's state in the Core_Merge managers, the text
 * on screen through World.Shown and the JSON save files in World.SaveFolder. xUnit builds a fresh
 * instance for each test, so every test gets its own World, started in the constructor and torn
 * down in Dispose. Most tests first play the tutorial through with FinishTutorial, because several
 * features only show outside the tutorial. Restart followed by StartGame stands for quitting and
 * launching again, with the save folder kept in between.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The merge game as the example scene builds it, played with typed commands.</summary>
    public class GameTests : IDisposable
    {
        readonly World _world = new World();

        public GameTests()
        {
            // AudioSource.Played is a static list shared by every test, so it is emptied before
            // the game starts; sound assertions then see only this test's sounds.
            AudioSource.Played.Clear();
            _world.StartGame();
        }

        public void Dispose() { _world.Dispose(); }

        /// <summary>
        /// Finds the slot by its GameObject name, e.g. "Slot4". Inactive objects are included,
        /// because LevelUpsAddSlotsAndRevenue reads a slot that is still hidden. First throws if no
        /// object has that name.
        /// </summary>
        static Slot Slot(int number) { return Engine.AllObjects().First(g => g.name == "Slot" + number).GetComponent<Slot>(); }
        /// <summary>
        /// Returns null for an empty slot, otherwise the runner's display name, e.g. "BUNNY" or
        /// "KITTEN".
        /// </summary>
        static string RunnerIn(int number) { var item = Slot(number).MergeItem; return item == null ? null : item.Character.Name; }

        /// <summary>
        /// Puts an item of the given level straight into a slot, with no price paid and no buy
        /// counted. Tests use it to set up merges.
        /// </summary>
        void Spawn(int slot, int level) { Core_Merge.Spawner.SpawnMergeItem(Slot(slot), level, false); }

        /// <summary>A board without the boxes that arrive every few seconds, for tests that wait.</summary>
        static void NoBoxes() { Example.ExampleScene.Set(UnityEngine.Object.FindObjectOfType<Spawner>(), "maxToNextSpawn", 1e6f, "timeToSpawn", 1e6f); }

        /// <summary>The level-up popup of the tutorial's last merge comes a second later: close it.</summary>
        void CloseLevelUp()
        {
            // Fails the test if the popup has not appeared within RunUntil's limit of 60, instead
            // of clicking a close button that is not there.
            Assert.True(Engine.RunUntil(() => _world.Shown("LevelUpTitle") != null, 60));
            _world.Do("click LevelUpClose");
        }

        /// <summary>Plays the tutorial through (stages 0-8), reaching level 5 with two spawned level-4 runners.</summary>
        void FinishTutorial()
        {
            _world.Do("click BuyButton");
            _world.Do("click BuyButton");
            _world.Do("drag Slot1 Slot0");
            _world.Do("drag Slot0 Track");
            // The result is not asserted here; the stage check at the end of the method fails the
            // test if stage 5 never comes.
            Engine.RunUntil(() => Core_Merge.TutorialManager.Stage == 5, 300);
            _world.Do("click Slot0");
            // Two level-4 runners merged give the level-5 KITTEN left in Slot1. After these steps
            // Slot0 holds the level-1 BUNNY.
            Spawn(1, 4);
            Spawn(2, 4);
            _world.Do("drag Slot2 Slot1");
            Engine.RunUntil(() => Core_Merge.TutorialManager.Stage == 7, 30);
            _world.Do("click ShopButton");
            _world.Do("click ShopClose");
            Assert.Equal(8, Core_Merge.TutorialManager.Stage);
        }

        [Fact]
        public void NewGamePlaysTheTutorialStageByStage()
        {
            // The new game opens at stage 0, with the arrow pointing at the buy button.
            Assert.Equal("TAP HERE", _world.Shown("FingerArrow"));
            _world.Do("click BuyButton");
            // The tutorial stage is saved as soon as the first buy moves it on.
            Assert.True(File.Exists(Path.Combine(_world.SaveFolder, "Tutorial_v1.txt")));
            _world.Do("click BuyButton");
            Assert.Equal(2, Core_Merge.TutorialManager.Stage);
            Assert.Equal("DRAG FROM HERE", _world.Shown("FingerHand"));

            // Tapping a runner while the tutorial is waiting for a drag shows a hint rather than
            // acting.
            _world.Do("click Slot0");
            Assert.Equal("COMPLETE THE TUTORIAL", _world.Shown("InfoText"));
            _world.Do("drag Slot1 Slot0");
            _world.Do("drag Slot0 Track");
            Assert.Equal(4, Core_Merge.TutorialManager.Stage);
            Assert.Null(_world.Shown("FingerHand"));
            // Buying at stage 4 is refused for lack of money, so the tutorial waits for the track
            // to earn.
            _world.Do("click BuyButton");
            Assert.Equal("NOT ENOUGH MONEY", _world.Shown("InfoText"));

            // Stage 5 comes only with time, once the runner on the track has earned enough, so the
            // test runs frames until then.
            Assert.True(Engine.RunUntil(() => Core_Merge.TutorialManager.Stage == 5, 300));
            _world.Do("click Slot0");
            Assert.Equal(6, Core_Merge.TutorialManager.Stage);
            Assert.Equal("x2 SPEED", _world.Shown("SpeedButtonLabel"));

            Spawn(1, 4);
            Spawn(2, 4);
            _world.Do("drag Slot2 Slot1");
            // The move to stage 7 needs a few frames after the merge, so 0.2 s is run before the
            // check.
            Engine.Run(0.2f);
            Assert.Equal(7, Core_Merge.TutorialManager.Stage);
            Assert.Equal("SHOP", _world.Shown("ShopButtonLabel"));
            _world.Do("click ShopButton");
            Assert.Equal(8, Core_Merge.TutorialManager.Stage);
            // The tutorial save holds only the stage number, as JSON.
            Assert.Equal("{\"tutorialStage\":8}", _world.SaveFile("Tutorial_v1.txt").Trim());
        }

        [Fact]
        public void AfterALoadAtStageFourNoTapSkipsTheRevenueStep()
        {
            _world.Do("click BuyButton");
            _world.Do("click BuyButton");
            _world.Do("drag Slot1 Slot0");
            _world.Do("drag Slot0 Track");
            // The game is quit and started again at stage 4, with a runner on the track.
            _world.Restart();
            _world.StartGame();
            Assert.Equal(4, Core_Merge.TutorialManager.Stage);
            // Taps after the load do not advance the tutorial; only the wait for earnings moves it
            // to stage 5.
            _world.Do("click Slot1");
            _world.Do("click Slot0");
            Assert.Equal(4, Core_Merge.TutorialManager.Stage);
            Assert.True(Engine.RunUntil(() => Core_Merge.TutorialManager.Stage == 5, 300));
        }

        [Fact]
        public void BuyingRaisesThePriceAndFillsTheFirstEmptySlot()
        {
            FinishTutorial();
            Core_Merge.PlayerCurrency.AddMoney(1000);
            var money = Core_Merge.PlayerCurrency.Money;
            var empty = Core_Merge.SlotManager.GetEmptySlot();
            // The first price is 7. One buy raises it to 9, and the buy label shows the new price.
            Assert.Equal(7, (int)Core_Merge.ShopValues.CostOfLevel(0));

            _world.Do("click BuyButton");
            Assert.Equal(money - 7, Core_Merge.PlayerCurrency.Money);
            // The bought runner goes into the slot GetEmptySlot returned before the buy. A level-0
            // buy is a CHICK.
            Assert.Equal("CHICK", empty.MergeItem.Character.Name);
            Assert.Equal(9, (int)Core_Merge.ShopValues.CostOfLevel(0));
            Assert.Equal("9", _world.Shown("BuyPrice"));

            // All money is taken away, so the next buy is refused with a message.
            Core_Merge.PlayerCurrency.SubtractMoney(Core_Merge.PlayerCurrency.Money);
            _world.Do("click BuyButton");
            Assert.Equal("NOT ENOUGH MONEY", _world.Shown("InfoText"));

            Core_Merge.PlayerCurrency.AddMoney(1000);
            _world.Do("click ShopButton");
            // RowBuy#1 is the shop's second row, and its purchase is counted under index 1.
            _world.Do("click RowBuy#1");
            Assert.Equal(1, Core_Merge.ShopValues.CharactersBought[1]);

            while (Core_Merge.SlotManager.IsEmptySlot()) Core_Merge.Spawner.ChooseRandomSlotAndSpawnMergeItem(0, false);
            var bought = Core_Merge.ShopValues.CharactersBought[0];
            _world.Do("click BuyButton");
            Assert.Equal("NO EMPTY SLOTS", _world.Shown("InfoText"));
            // A buy refused for lack of space does not count as a purchase.
            Assert.Equal(bought, Core_Merge.ShopValues.CharactersBought[0]);
        }

        [Fact]
        public void DraggingMovesSwapsOrSnapsBack()
        {
            FinishTutorial();
            Assert.Equal("BUNNY", RunnerIn(0));
            Assert.Equal("KITTEN", RunnerIn(1));
            // Dropping a runner on an empty slot moves it and leaves the old slot empty.
            _world.Do("drag Slot0 Slot2");
            Assert.Null(RunnerIn(0));
            Assert.Equal("BUNNY", RunnerIn(2));

            // BUNNY (level 1) dropped on KITTEN (level 5) swaps the two, because the levels differ
            // and they cannot merge.
            _world.Do("drag Slot2 Slot1");
            Assert.Equal("KITTEN", RunnerIn(2));
            Assert.Equal("BUNNY", RunnerIn(1));

            // Dropping a runner back on its own slot snaps it to the slot's centre.
            _world.Do("drag Slot1 Slot1");
            Assert.Equal("BUNNY", RunnerIn(1));
            Assert.Equal(Vector3.zero, Slot(1).MergeItem.transform.localPosition);
            // The saved "lvl" array stores -1 for an empty slot and otherwise the runner's level:
            // Slot0 empty, BUNNY at 1, KITTEN at 5.
            Assert.Contains("\"lvl\":[-1,1,5", _world.SaveFile("SlotData_v1.txt"));
        }

        [Fact]
        public void MergingMakesTheNextRunnerUntilTheTopLevel()
        {
            FinishTutorial();
            NoBoxes();
            // A level-5 runner dropped on the level-5 KITTEN merges into the first level-6 runner,
            // FOX, and a new-runner popup opens.
            Spawn(2, 5);
            var xp = Core_Merge.XPManager.XP;
            _world.Do("drag Slot2 Slot1");
            Assert.Equal("FOX", RunnerIn(1));
            Assert.Null(RunnerIn(2));
            Assert.Equal("FOX", _world.Shown("NewRunnerName"));
            // The popup's close button shows only after about two seconds.
            Assert.Null(_world.Shown("NewRunnerCloseLabel"));
            Engine.Run(2.1f);
            Assert.Equal("CLOSE", _world.Shown("NewRunnerCloseLabel"));
            // This first FOX adds 12 XP.
            Assert.Equal(xp + 12, Core_Merge.XPManager.XP);
            Assert.Contains(AudioSource.Played, n => n == "NewMerge");

            _world.Do("click NewRunnerClose");
            // Two level-0 runners make a BUNNY. That runner is already known, so there is no popup
            // and the plain "Merge" sound plays instead of "NewMerge".
            Spawn(2, 0);
            Spawn(3, 0);
            _world.Do("drag Slot3 Slot2");
            Assert.Equal("BUNNY", RunnerIn(2));
            Assert.Null(_world.Shown("NewRunnerName"));
            Assert.Equal("Merge", AudioSource.Played.Last());

            // The BUNNY is dropped from CharacterManager and the slot is emptied, so slot 2 can
            // take a new item.
            Core_Merge.CharacterManager.RemoveMergeItem(Slot(2).MergeItem);
            Slot(2).Empty();
            // Level 11 is the top level: merging two of them is refused with a message, and the
            // dragged ELEPHANT stays in slot 3.
            Spawn(2, 11);
            Spawn(3, 11);
            _world.Do("drag Slot3 Slot2");
            Assert.Equal("MORE ANIMALS COMING NEXT UPDATE", _world.Shown("InfoText"));
            Assert.Equal("ELEPHANT", RunnerIn(3));
        }

        [Fact]
        public void RunnersOnTheTrackEarnEachLapUntilTakenOff()
        {
            FinishTutorial();
            NoBoxes();
            CloseLevelUp();
            var money = Core_Merge.PlayerCurrency.Money;
            // Dragging a runner onto the track locks its slot, and its earnings count toward
            // revenue per second.
            _world.Do("drag Slot1 Track");
            Assert.True(Slot(1).IsLocked);
            Assert.Equal(132, (int)Core_Merge.PlayerCurrency.RevPerSecond);
            Assert.Equal("[KITTEN]", _world.Shown("KITTENOnTrack(Clone)"));

            // One lap takes about six seconds and pays in one sum at the line: 132 per second × 6
            // = 792, shown as a floater.
            Engine.Run(6.1f);
            Assert.Equal(money + 792, Core_Merge.PlayerCurrency.Money);
            Assert.Equal("792", _world.Shown("RevenueFloater(Clone)"));
            Assert.Equal("CrossLine", AudioSource.Played.Last());

            // Tapping the locked slot takes the runner off the track. Revenue drops to 0, and 7
            // more seconds earn nothing.
            _world.Do("click Slot1");
            Assert.False(Slot(1).IsLocked);
            Assert.Equal(0, (int)Core_Merge.PlayerCurrency.RevPerSecond);
            Engine.Run(7);
            Assert.Equal(money + 792, Core_Merge.PlayerCurrency.Money);
        }

        [Fact]
        public void TheBinPaysBackTheStartPrice()
        {
            FinishTutorial();
            var money = Core_Merge.PlayerCurrency.Money;
            _world.Do("drag Slot1 Bin");
            // The bin's refund is checked after one frame.
            Engine.Frame();
            Assert.Null(RunnerIn(1));
            // Binning the level-5 KITTEN pays back 5000.
            Assert.Equal(money + 5000, Core_Merge.PlayerCurrency.Money);
            // The save no longer lists any level-5 runner.
            Assert.DoesNotContain(5, JsonUtility.FromJson<SlotSaveData>(_world.SaveFile("SlotData_v1.txt")).lvl);
        }

        [Fact]
        public void BoxesArriveOutsideTheTutorialAndOpenOnATap()
        {
            // Six seconds into the tutorial no box has come.
            Engine.Run(6);
            Assert.Null(_world.Shown("BoxLabel"));
            FinishTutorial();
            // Once the tutorial is done, a box arrives within RunUntil's limit of 200.
            Assert.True(Engine.RunUntil(() => _world.Shown("BoxLabel") != null, 200));
            // Finds the first slot, among the first four, that holds the box.
            var boxed = Enumerable.Range(0, 4).First(i => Slot(i).IsBox);
            // The box is saved as a true flag in the slot data.
            Assert.Contains("true", _world.SaveFile("SlotData_v1.txt"));
            _world.Do("click Slot" + boxed);
            // After the tap and one frame, the box is gone and its runner is shown.
            Engine.Frame();
            Assert.False(Slot(boxed).IsBox);
            Assert.True(Slot(boxed).MergeItem.gameObject.activeSelf);
            Assert.Null(_world.Shown("BoxLabel"));
        }

        [Fact]
        public void LevelUpsAddSlotsAndRevenue()
        {
            FinishTutorial();
            Assert.Equal(1, Core_Merge.XPManager.CurrentLevel);
            // The level-2 popup shows 1.1 s after the tutorial ends.
            Engine.Run(1.1f);
            Assert.Equal("2", _world.Shown("NewLevel"));
            Assert.Equal("+1 SLOT", _world.Shown("SlotReward"));
            Assert.Equal(5, Core_Merge.UnlockManager.SlotsUnlocked);
            // The slot won at level 2 stays hidden until the popup is closed and a frame has
            // passed.
            Assert.False(Slot(4).gameObject.activeSelf);
            _world.Do("click LevelUpClose");
            Engine.Frame();
            Assert.True(Slot(4).gameObject.activeSelf);
            // At level 2 revenue is multiplied by 1.1.
            Assert.Equal(1.1f, Core_Merge.XPManager.RevenueMultiple(), 3);
            Assert.Equal("LevelUp", AudioSource.Played.Where(n => n == "LevelUp").FirstOrDefault());

            // Each pass adds enough XP for one more level, reaching levels 3 to 12. A slot is
            // given for each level up to 11, and none at 12. That is 9 slots more than the 5 at
            // level 2, so 14, with Slot13 the last.
            for (int level = 2; level <= 11; level++)
            {
                Core_Merge.XPManager.AddXP(100000, Slot(0).transform);
                Engine.Run(1.1f);
                Assert.Equal(level <= 10 ? "+1 SLOT" : null, _world.Shown("SlotReward"));
                _world.Do("click LevelUpClose");
            }
            Engine.Frame();
            Assert.Equal(14, Core_Merge.UnlockManager.SlotsUnlocked);
            Assert.True(Slot(13).gameObject.activeSelf);
        }

        [Fact]
        public void AnEmptyTrackPromptsADragAfterTenSeconds()
        {
            FinishTutorial();
            // With an empty track, no hint shows at 9 seconds, and the drag hint shows by 11.
            // Putting a runner on the track hides it.
            Engine.Run(9);
            Assert.Null(_world.Shown("FingerHand"));
            Engine.Run(2);
            Assert.Equal("DRAG FROM HERE", _world.Shown("FingerHand"));
            _world.Do("drag Slot1 Track");
            Assert.Null(_world.Shown("FingerHand"));
        }

        [Fact]
        public void ShopShowsPricesAndLocksRowsUnlessUABuild()
        {
            FinishTutorial();
            _world.Do("click ShopButton");
            // The shop lists CHICK and BUNNY as its first two rows.
            Assert.Equal(new[] { "CHICK", "BUNNY" }, Enumerable.Range(0, 2).Select(i => _world.Shown("RowName#" + i)));
            // Only one row shows a price, an unlock level and a free offer; the other rows are
            // locked.
            Assert.Equal("FREE", _world.Shown("RowAdLabel"));
            Assert.Equal("20", _world.Shown("RowPrice"));
            Assert.Equal("7", _world.Shown("RowUnlockLevel"));
            _world.Do("click ShopClose");
            // Closing the shop removes its rows from the screen.
            Assert.Null(_world.Shown("RowName"));

            _world.Restart();
            // The scene is loaded without StartGame, so the uaBuild flag can be set before the
            // first frame runs.
            Example.ExampleScene.Load();
            Example.ExampleScene.Set(UnityEngine.Object.FindObjectOfType<GameConfig>(), "uaBuild", true);
            Engine.Frame();
            _world.Do("click ShopButton");
            // With uaBuild on, all 12 rows show a price.
            Assert.Equal(12, HostPlayer.Screen().Count(l => l.StartsWith("RowPrice: ")));
        }

        [Fact]
        public void FreeRunnerOfferPlaysAVideoForARunner()
        {
            FinishTutorial();
            NoBoxes();
            // The free-runner offer shows as soon as the tutorial is done.
            Assert.Equal("FREE RUNNER!", _world.Shown("FreeRunnerToaster"));
            _world.Do("click ShopButton");
            _world.Do("click RowAd");
            Assert.Equal("WATCH A VIDEO FOR A FREE CHICK", _world.Shown("AdTitle"));
            // The empty slot is noted before the video, because the reward goes into it.
            var empty = Core_Merge.SlotManager.GetEmptySlot();
            _world.Do("click AdWatch");
            Assert.Equal("VIDEO PLAYING", _world.Shown("RewardedVideo"));
            // The rewarded video plays for about three seconds. Then it closes and the CHICK is
            // given.
            Engine.Run(3.1f);
            Assert.Null(_world.Shown("RewardedVideo"));
            Assert.Equal("CHICK", empty.MergeItem.Character.Name);
            Assert.Null(_world.Shown("FreeRunnerToaster"));
            // After the reward, both the offer toast and the shop's free label are gone.
            Assert.Null(_world.Shown("RowAdLabel"));
        }

        [Fact]
        public void TheNextFreeRunnerOfferIsKeptAcrossStarts()
        {
            FinishTutorial();
            _world.Restart();
            _world.StartGame();
            NoBoxes();
            // After a restart the offer still shows, until it is used.
            Engine.Run(0.2f);
            Assert.Equal("FREE RUNNER!", _world.Shown("FreeRunnerToaster"));
            _world.Do("click ShopButton");
            _world.Do("click RowAd");
            _world.Do("click AdWatch");
            Engine.Run(3.1f);

            _world.Restart();
            _world.StartGame();
            Engine.Run(0.2f);
            Assert.Null(_world.Shown("FreeRunnerToaster"));
            // Once used, the next offer is saved with its time. After a restart it is still
            // between 2.5 and 3 minutes from now.
            Assert.InRange(Core_Merge.ShopVideos.TimeToNextFreeRunner, DateTime.Now.AddMinutes(2.5), DateTime.Now.AddMinutes(3));
        }

        [Fact]
        public void DoubleSpeedLastsFiveMinutesAndDoublesTheLaps()
        {
            FinishTutorial();
            NoBoxes();
            CloseLevelUp();
            _world.Do("drag Slot1 Track");
            _world.Do("click SpeedButton");
            // The speed button opens a rewarded-video offer instead of speeding up at once.
            Assert.Equal("WATCH A VIDEO FOR 5 MINUTES OF DOUBLE SPEED", _world.Shown("AdTitle"));
            _world.Do("click AdWatch");
            Engine.Run(3.1f);
            Assert.True(Core_Merge.PowerUps.IsDoubleSpeed);
            Assert.InRange(Core_Merge.PowerUps.DoubleSpeedTimeRemaining, 299f, 300f);
            // Double speed doubles the 132 per second to 264.
            Assert.Equal("264 PER SECOND", _world.Shown("RevenuePerSecond"));
            Assert.Equal("SpeedUp", AudioSource.Played.First(n => n == "SpeedUp"));
            Assert.Null(_world.Shown("SpeedButtonLabel"));

            var money = Core_Merge.PlayerCurrency.Money;
            Engine.Run(6);
            // At double speed, 6 seconds give two laps of 792.
            Assert.Equal(money + 2 * 792, Core_Merge.PlayerCurrency.Money);
            // The timer counts down from 05:00, so about 6 s later it reads 04:5x.
            Assert.Matches("^04:5[0-9]$", _world.Shown("SpeedTimerText"));

            // About 301 s after the video, past the 300 s, double speed has ended and the rates
            // are back.
            Engine.Run(295);
            Assert.False(Core_Merge.PowerUps.IsDoubleSpeed);
            Assert.Equal("x2 SPEED", _world.Shown("SpeedButtonLabel"));
            Assert.Equal("132 PER SECOND", _world.Shown("RevenuePerSecond"));
        }

        /// <summary>Quits with the given runner on the track and comes back the given minutes later.</summary>
        void ComeBackLater(double minutes)
        {
            FinishTutorial();
            _world.Do("drag Slot1 Track");
            // Reads the offline-earnings save and moves its timestamp back by the given minutes.
            var saved = _world.SaveFile("OfflineEarnings_v1.txt");
            var data = JsonUtility.FromJson<OfflineEarningsSaveData>(saved);
            data.timestamp = DateTime.Now.AddMinutes(-minutes).ToString();
            _world.Restart();
            // The backdated file is written after Restart and before StartGame, so the restarted
            // game reads it.
            File.WriteAllText(Path.Combine(_world.SaveFolder, "OfflineEarnings_v1.txt"), JsonUtility.ToJson(data));
            _world.StartGame();
        }

        [Fact]
        public void OfflineEarningsArePaidForHalfTheTimeAway()
        {
            ComeBackLater(10);
            // Ten minutes away pays for half the time, 300 s × 132 = 39600, shown as "39.60K".
            Assert.Equal("39.60K", _world.Shown("OfflineEarnings"));
            Assert.Equal("WATCH VIDEO TO DOUBLE", _world.Shown("OfflineDoubleLabel"));
            var money = Core_Merge.PlayerCurrency.Money;
            _world.Do("click OfflineCollect");
            // The range allows one more second of earnings for timing.
            Assert.InRange(Core_Merge.PlayerCurrency.Money - money, 132 * 300, 132 * 301);
            Assert.Null(_world.Shown("OfflineEarnings"));
        }

        [Fact]
        public void OfflineEarningsAreCappedAndCanBeDoubled()
        {
            ComeBackLater(600);
            // 600 minutes away would give 18000 s of pay. It is capped at 3600 s: 132 × 3600 =
            // 475200, shown as "475.2K".
            Assert.Equal("475.2K", _world.Shown("OfflineEarnings"));
            var money = Core_Merge.PlayerCurrency.Money;
            _world.Do("click OfflineDouble");
            _world.Do("click AdWatch");
            Engine.Run(3.1f);
            // The video doubles it to 950400. The upper bound allows up to two laps' pay earned
            // while the video plays.
            Assert.InRange(Core_Merge.PlayerCurrency.Money - money, 2 * 132 * 3600, 2 * 132 * 3600 + 2 * 792);
            Assert.Null(_world.Shown("OfflineEarnings"));
        }

        [Fact]
        public void NoOfflineEarningsAfterAShortBreak()
        {
            ComeBackLater(1);
            // After one minute away no offline popup shows.
            Assert.Null(_world.Shown("OfflineEarnings"));
        }

        [Fact]
        public void QuittingAndStartingAgainContinuesTheGame()
        {
            FinishTutorial();
            CloseLevelUp();
            Core_Merge.PlayerCurrency.AddMoney(100);
            _world.Do("drag Slot1 Track");
            _world.Do("click SpeedButton");
            _world.Do("click AdWatch");
            Engine.Run(5.5f);
            var money = Core_Merge.PlayerCurrency.Money;
            // The state from before the quit is kept for comparison after the restart.
            var slots = Core_Merge.SlotManager.CharactersInEachSlot();
            var boxes = Core_Merge.SlotManager.BoxesInEachSlot();
            var xp = Core_Merge.XPManager.XP;
            var speed = Core_Merge.PowerUps.DoubleSpeedTimeRemaining;

            _world.Restart();
            _world.StartGame();
            Assert.Equal(money, Core_Merge.PlayerCurrency.Money);
            Assert.Equal(8, Core_Merge.TutorialManager.Stage);
            Assert.Equal(slots, Core_Merge.SlotManager.CharactersInEachSlot());
            Assert.Equal(boxes, Core_Merge.SlotManager.BoxesInEachSlot());
            Assert.True(Slot(1).IsLocked);
            Assert.Equal(xp, Core_Merge.XPManager.XP);
            Assert.Equal(1, Core_Merge.XPManager.CurrentLevel);
            Assert.Equal(5, Core_Merge.UnlockManager.SlotsUnlocked);
            Assert.Equal(5, Core_Merge.UnlockManager.HighestLevelCreated);
            Assert.Equal("SHOP", _world.Shown("ShopButtonLabel"));
            Assert.True(Core_Merge.PowerUps.IsDoubleSpeed);
            // The speed time left may have fallen while quitting and starting, but by no more than
            // 6 s.
            Assert.InRange(Core_Merge.PowerUps.DoubleSpeedTimeRemaining, speed - 6, 300);
            // Index 0 counts the two buys made during the tutorial.
            Assert.Equal(2, Core_Merge.ShopValues.CharactersBought[0]);
        }

        [Fact]
        public void DoubleSpeedThatRanOutStaysOffAcrossStarts()
        {
            FinishTutorial();
            for (int start = 0; start < 3; start++)
            {
                _world.Restart();
                _world.StartGame();
                Engine.Run(0.2f);
                Assert.False(Core_Merge.PowerUps.IsDoubleSpeed);
            }
            // The saved speed time is -1.0 when double speed has never run or has run out.
            Assert.Contains("\"speedTimeRemaining\":-1.0", _world.SaveFile("PowerUpData_v1.txt"));
        }

        [Fact]
        public void TutorialRunnersAndLevelsReachTheGameServerAsEvents()
        {
            FinishTutorial();
            Assert.True(Engine.RunUntil(() => _world.Server.Events.Count >= 10, 600));
            Engine.Run(1);
            // Drops each event's first comma field before comparing.
            var events = _world.Server.Events.Select(e => e.Substring(e.IndexOf(',') + 1)).ToList();
            // Tutorial events arrive in order, one per completed stage from 0 to 7.
            Assert.Equal(Enumerable.Range(0, 8).Select(stage => "3,tutorial,stageComplete," + stage), events.Where(e => e.Contains("tutorial")));
            Assert.Contains("3,merge,newRunner,1", events);
            Assert.Contains("3,merge,newRunner,5", events);
            Assert.Contains("3,xp,reachLevel,1", events);
        }
    }
}
