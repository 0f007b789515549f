/*
 * Plays the farm loop through the screen: buying farm patches with coins or gems, harvests into
 * carts, tractor runs into the stockpile, van deliveries into coins, upgrades, the bridge after
 * farm 5, scroll arrows and the manager boost. Each test starts a fresh save through GameHarness,
 * then taps objects by scene path and reads their Text labels while Standin.Engine advances game
 * time. Game state lives in shared singletons, so the tests run one at a time as GameHarness sets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.GameHarness;

namespace Tests
{
    public class FarmTests
    {
        private const string Buy = "UnlockFarmPatch/unlockFarmPatchButton";
        private const string Cart = "FarmPatch1/cartAmountText";
        private const string Stock = "stockpileText";

        /// <summary>
        /// These are expression-bodied, so each use reads Singleton Instance afresh and never keeps
        /// one from an earlier boot.
        /// </summary>
        private static cPlayer P => Singleton<cPlayer>.Instance;
        private static cFarm Farm => Singleton<cFarm>.Instance;
        private static cUtils U => Singleton<cUtils>.Instance;
        private static int Now => U.GetSystemTimeNow();
        private static string Ui(double amount) => U.GetUICurrency(amount);
        /// <summary>
        /// GameObject.Find returns null for a path that is not on screen, so reading an absent
        /// label throws and fails the test there.
        /// </summary>
        private static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
        private static bool Shown(string path) => GameObject.Find(path) != null;
        private static void Run(float seconds) => Standin.Engine.Run(seconds);

        /// <summary>Runs game time until done holds; returns the seconds it took.</summary>
        private static float SecondsUntil(Func<bool> done)
        {
            float seconds = 0f;
            // Steps of 0.1 s, so the result can overshoot the true moment by up to one step; the
            // condition is checked before stepping, so one that already holds gives 0.
            for (; !done(); seconds += 0.1f)
            {
                // Gives up after 120 s of game time and uses the screen dump as the failure
                // message.
                Assert.True(seconds < 120f, Screen());
                Run(0.1f);
            }
            return seconds;
        }

        private static void UpgradeFarmOneTo(int level)
        {
            // Callers add coins first: a tap without enough money leaves the label unchanged, and
            // the loop would never end.
            while (Text("FarmPatch1/upgradeButton/levelText") != "Lvl " + level)
            {
                Tap("FarmPatch1/upgradeButton");
            }
        }

        /// <summary>
        /// Leaves the tutorial midway, with its first dialog closed and farm 1 bought but not yet
        /// harvested.
        /// </summary>
        private static void StartAtFarmOne()
        {
            StartNew();
            Tap("TutorialDialog/closeButton");
            Tap(Buy);
        }

        /// <summary>
        /// Farm 1 goes to level 10 first because the buy patch refuses at lower levels (see the
        /// level-five test). With farms = 1 nothing more is bought, since the tutorial already
        /// bought farm 1.
        /// </summary>
        private static void StartWithFarms(int farms)
        {
            StartAfterTutorial();
            P.AddCoins(1e6);
            UpgradeFarmOneTo(10);
            while (!Shown("FarmPatch" + farms))
            {
                Tap(Buy);
            }
        }

        /// <summary>
        /// Hires one manager from the panel the button opens and assigns the first one listed,
        /// manager0.
        /// </summary>
        private static void HireManager(string managerButton)
        {
            Tap(managerButton);
            Tap("hireButton");
            Tap("manager0/assignButton");
        }

        private static void SetBridgeEnd(int endTime)
        {
            // Writes the bridge end time straight into the save for the current continent and
            // region; callers then Restart so the screen reads it back.
            P.SetBarrierUnlockState(false, endTime, P.CurrentSelectedContinentID, P.CurrentSelectedRegionID);
        }

        [Fact]
        public void BuyingAFarmWithCoinsAddsItsPatchChargesThePriceAndOffersTheNextFarm()
        {
            StartWithFarms(1);
            double coins = Coins;

            Tap(Buy);

            Assert.True(Shown("FarmPatch2"));
            // Farm 2 costs 60 coins, and the cost label then moves on to farm 3's price.
            Assert.Equal(coins - 60, Coins);
            Assert.Equal(Ui(Farm.GetFarmUnlockCost(3)), Text("unlockFarmPatchButton/costText"));
            Assert.True(Logged("GameAnalytics design event: AddFarm2Corn"));
        }

        [Fact]
        public void BuyPatchHidesOnceTheThirtiethFarmIsBought()
        {
            StartAfterTutorial();
            for (int farm = 2; farm <= 29; farm++)
            {
                // Farms 2 to 29 go straight into the save, and Restart rebuilds the screen from
                // it, so one purchase reaches farm 30.
                P.AddPlayerFarm(P.CurrentSelectedContinentID, P.CurrentSelectedRegionID, new mPlayerFarm(1, farm, -1));
            }
            Restart();
            // Adds exactly farm 30's price, so the purchase passes only if it charges that cost.
            P.AddCoins(Farm.GetFarmUnlockCost(30));
            Tap(Buy);

            Assert.True(Shown("FarmPatch30"));
            Assert.False(Shown("UnlockFarmPatch"));
        }

        [Fact]
        public void ShortOfCoinsNothingIsChargedAndAFloaterOrTheShopDialogShows()
        {
            StartWithFarms(1);
            // Leaves 59 coins, one short of farm 2's 60.
            P.SubtractCoins(P.CurrentSelectedContinentID, Coins - 59);

            Tap(Buy);
            Assert.Equal("Not Enough Coins!", Text("Floater/messageText"));

            // With the Market HUD view unlocked, the same shortage opens the common dialog instead
            // of the floater.
            Singleton<cMasterPrefs>.Instance.UnLockHudView(HudUnlockButtonType.Market);
            Tap(Buy);
            Assert.Equal("Not Enough Coins", Text("CommonDialog/titleText"));
            Assert.Equal(59, Coins);
            Assert.False(Shown("FarmPatch2"));
        }

        [Fact]
        public void WithIdleCashTheGemButtonBuysTheFarmForGemsOrAsksForMoreGems()
        {
            StartWithFarms(1);
            const string gemButton = "UnlockFarmPatch/unlockFarmPatchSuperCashButton";
            // The gem button stays hidden until managers for farm 1, the tractor and the van are
            // all hired.
            Assert.False(Shown(gemButton));
            HireManager("FarmPatch1/managerButton");
            HireManager("tractorManagerButton");
            HireManager("miniVanManagerButton");
            Tap(Buy);
            // Buying farm 2 moves the offer to farm 3, whose gem price comes from its coin cost.
            double price = Singleton<cGameplay>.Instance.GetSuperCashToUnlockFarm(Farm.GetFarmUnlockCost(3));
            Assert.Equal(price.ToString(), Text("unlockFarmPatchSuperCashButton/superCashCostText"));

            Tap(gemButton);
            // Without enough gems, a dialog opens and no farm is added.
            Assert.True(Shown("CommonDialog") && !Shown("FarmPatch3"));

            // Adds exactly the price, truncated to int, so the purchase should leave the gem count
            // where it began.
            P.AddSuperCash((int)price);
            double gems = P.SuperCash;
            double coins = Coins;
            Tap(gemButton);
            Assert.True(Shown("FarmPatch3"));
            Assert.Equal(gems - price, P.SuperCash);
            // Paying in gems must not cost coins; the check uses >= so coins earned in the
            // meantime do not fail it.
            Assert.True(Coins >= coins);
        }

        [Fact]
        public void TappingAFarmerHarvestsTheLevelsYieldIntoTheCartWithAllItsFarmers()
        {
            StartAfterTutorial();
            Tap("FarmPatch1/Farmer1");
            Run(10f);
            // The tutorial leaves farm 1 at level 2, so one tap fills the cart with that level's
            // WorkerCapacity.
            Assert.Equal(Ui(Farm.GetFarmObject(1, 2).WorkerCapacity), Text(Cart));

            P.AddCoins(1000);
            UpgradeFarmOneTo(10);
            mFarm farm = Farm.GetFarmObject(1, 10);
            Tap("FarmPatch1/Farmer1");
            Run(10f);
            // At level 10 the cart holds 10 plus FarmersCount times that level's WorkerCapacity.
            Assert.Equal(Ui(10 + farm.FarmersCount * farm.WorkerCapacity), Text(Cart));
        }

        [Fact]
        public void TractorComesWithTheFirstHarvestAndItsRunFillsTheStockpileAndBringsTheVan()
        {
            StartAtFarmOne();
            Assert.False(Shown("Tractor"));
            Tap("FarmPatch1/Farmer1");
            Run(10f);
            // The tractor appears with a tutorial arrow after the first harvest; the van appears
            // only after the tractor's first run.
            Assert.Contains("TutorialArrow", Screen("Tractor"));
            Assert.False(Shown("MiniVan1"));

            Tap("Tractor");
            Run(30f);

            // One level-1 harvest puts 5 in the stockpile and leaves the cart empty.
            Assert.Equal("5", Text(Stock));
            Assert.Equal("0", Text(Cart));
            Assert.True(Shown("MiniVan1"));
        }

        [Fact]
        public void TractorVisitsEachCartInTurnAndTakesNoMoreThanItsLoad()
        {
            StartWithFarms(2);
            Tap("FarmPatch1/Farmer1");
            Tap("FarmPatch2/Farmer1");
            Run(10f);
            string second = Text("FarmPatch2/cartAmountText");

            Tap("Tractor");
            Run(30f);
            // With both carts full, a level-1 run takes only the tractor's Load from cart 1,
            // leaving 90 there and cart 2 untouched.
            Assert.Equal(Ui(Singleton<cTractor>.Instance.GetTractorObject(1).Load), Text(Stock));
            Assert.Equal("90", Text(Cart));
            Assert.Equal(second, Text("FarmPatch2/cartAmountText"));

            while (P.GetTractorLevel() < 10)
            {
                Tap("tractorUpgradeButton");
            }
            Tap("Tractor");
            Run(30f);
            // After the tractor reaches level 10, the stockpile reads 100 plus cart 2: the first
            // load plus cart 1's remaining 90, plus all of cart 2.
            Assert.Equal(Ui(100 + double.Parse(second)), Text(Stock));
        }

        [Fact]
        public void VanDeliveryAddsTheLoadTimesTheBoostMultiplierToCoinsAndFloatsIt()
        {
            StartAfterTutorial();
            // A 2x premium boost, so a stockpile of 10 should deliver 20 coins.
            P.ApplyPremiumBoost(new mPremiumBoost { Multiplier = 2, Time = 3600 });
            Tap("FarmPatch1/Farmer1");
            Run(10f);
            Tap("Tractor");
            Run(30f);
            Assert.Equal("10", Text(Stock));
            double coins = Coins;

            Tap("miniVanButtonExtension");
            // Waits for the coins to rise instead of a fixed time, so the delivery's duration does
            // not matter.
            SecondsUntil(() => Coins > coins);

            Assert.Equal(coins + 20, Coins);
            Assert.Contains("coinsAmount \"20\"", Screen("miniVanParent"));
            Assert.Contains("\"2x\"", Screen("miniVanParent"));
        }

        [Fact]
        public void ATapDuringAWorkCycleRunsFarmerTractorAndVanAtDoubleSpeed()
        {
            StartAfterTutorial();
            double coins = Coins;
            string[] taps = { "FarmPatch1/Farmer1", "Tractor", "MiniVan1/miniVanButton" };
            // The lambdas capture the loop variable i but run only within the same iteration, so
            // each sees the current stage. Coins earned are turned into text so that all three
            // stages compare against "10" and "20".
            Func<string>[] results = { () => Text(Cart), () => Text(Stock), () => (Coins - coins).ToString() };
            for (int i = 0; i < 3; i++)
            {
                Tap(taps[i]);
                float normal = SecondsUntil(() => results[i]() == "10");
                Tap(taps[i]);
                Tap(taps[i]);
                // After a normal cycle to 10, one tap starts the next cycle and a second tap lands
                // during it; that cycle must reach 20 in under 75% of the normal time.
                Assert.True(SecondsUntil(() => results[i]() == "20") < normal * 0.75f, taps[i]);
            }
        }

        [Fact]
        public void UpgradingFarmTractorAndVanChargesTheShownPriceRaisesTheLevelAndBoostLevelsPayGems()
        {
            StartWithFarms(1);
            // After StartWithFarms(1), the gems equal one kfarmNextBoostLevelReward.
            Assert.Equal(kGame.kfarmNextBoostLevelReward, P.SuperCash);
            double[] prices =
            {
                Farm.GetUpgradeCost(10, 1, 1),
                Singleton<cTractor>.Instance.GetUpgradeCost(1, 1),
                Singleton<cMiniVan>.Instance.GetUpgradeCost(1, 1),
            };
            string[] buttons = { "FarmPatch1/upgradeButton", "tractorUpgradeButton", "miniVanUpgradeButton" };
            string[] levels = { "Lvl 11", "Lvl 2", "Lvl 2" };
            for (int i = 0; i < 3; i++)
            {
                Assert.Contains(Ui(prices[i]), Screen(buttons[i]));
                double coins = Coins;
                Tap(buttons[i]);
                // The charge is the floored price, so a shown price of 12.5 should take 12 coins.
                Assert.Equal(coins - Math.Floor(prices[i]), Coins);
                Assert.Contains(levels[i], Screen(buttons[i]));
            }
        }

        [Fact]
        public void FarmOneLevelFiveBringsTractorVanManagersAndTenTheirUpgradesAndFarmTwo()
        {
            StartAtFarmOne();
            P.AddCoins(1000);
            UpgradeFarmOneTo(4);
            // At level 4 neither the tractor, the van nor any manager button is shown yet.
            Assert.False(Shown("Tractor") || Shown("MiniVan1") || Shown("tractorManagerButton"));

            UpgradeFarmOneTo(5);
            Assert.True(Shown("Tractor") && Shown("MiniVan1") && Shown("tractorManagerButton") && Shown("miniVanManagerButton"));
            Assert.False(Shown("tractorUpgradeButton"));
            // Standin.Engine.Tap is called directly because GameHarness.Tap would fail the test on
            // the refusal this step expects.
            Assert.False(Standin.Engine.Tap(Buy));

            UpgradeFarmOneTo(10);
            Assert.True(Shown("tractorUpgradeButton") && Shown("miniVanUpgradeButton"));
            Tap(Buy);
            Assert.True(Shown("FarmPatch2"));
        }

        [Fact]
        public void UpgradesChargeNothingWhenShortAndVanLevelFiftyAddsASecondVan()
        {
            StartAtFarmOne();
            double coins = Coins;
            Tap("FarmPatch1/upgradeButton");
            // The starting coins can't pay for level 2: a floater shows, nothing is charged and
            // the level stays at 1.
            Assert.Equal("Not Enough Money!", Text("Floater/messageText"));
            Assert.Equal(coins, Coins);
            Assert.Equal("Lvl 1", Text("FarmPatch1/upgradeButton/levelText"));

            P.AddCoins(1e6);
            UpgradeFarmOneTo(10);
            while (P.GetMiniVanLevel() < 49)
            {
                Tap("miniVanUpgradeButton");
            }
            Assert.False(Shown("MiniVan2"));
            Tap("miniVanUpgradeButton");
            // Van level 49 still has one van; the tap to level 50 adds MiniVan2.
            Assert.True(Shown("MiniVan2"));
        }

        [Fact]
        public void BridgeAfterFiveFarmsCountsDownAndRemovingItOpensFarmSixForGood()
        {
            StartWithFarms(5);
            Assert.False(Shown("UnlockFarmPatch"));
            // Five farms replace the buy patch with the bridge, priced 78000 and timed at 600.
            Assert.Equal(Ui(78000), Text("unlockBarrierButton/unlockCostText"));
            Assert.Equal(U.GetUITimeFormat(600), Text("timerContainerGO/timerText"));
            double coins = Coins;

            Tap("UnlockBarrierPatch/unlockBarrierButton");
            Assert.Equal(coins - 78000, Coins);
            // The range 598 to 600 allows for clock seconds passing between the tap and the read.
            Assert.InRange(P.GetBarrierUnlockTime() - Now, 598, 600);
            Assert.True(Shown("UnlockBarrierPatch/instantUnlockButton"));

            // An end time one second in the past, reloaded by Restart, makes the remove button
            // available.
            SetBridgeEnd(Now - 1);
            Restart();
            Tap("UnlockBarrierPatch/removeButton");

            Assert.False(Shown("UnlockBarrierPatch"));
            Assert.Contains("EmptyPatch", Screen("farmPatchParent"));
            Assert.Equal(Ui(78000), Text("unlockFarmPatchButton/costText"));
            // The removed state is saved: after another Restart no bridge shows and the buy button
            // is enabled.
            Assert.True(P.GetBarrierState());
            Restart();
            Assert.False(Shown("UnlockBarrierPatch"));
            Assert.Contains("unlockFarmPatchButton [button]", Screen());
        }

        [Fact]
        public void BridgeAdCutsThirtyMinutesAndCoolsDownAndGemsFinishItWhenThereAreEnough()
        {
            StartWithFarms(5);
            Tap("UnlockBarrierPatch/unlockBarrierButton");
            // Sets one hour left; with the gems at hand, the instant button only opens a dialog
            // and charges nothing.
            SetBridgeEnd(Now + 3600);
            Restart();
            double gems = P.SuperCash;
            Tap("UnlockBarrierPatch/instantUnlockButton");
            Assert.True(Shown("CommonDialog"));
            Assert.Equal(gems, P.SuperCash);

            Tap("UnlockBarrierPatch/reduceTimerButton");
            Run(0.5f);
            // The ad cuts 3600 s to 1800 s and starts a cooldown of kBarrierAdCooldownTime, so a
            // second ad tap is refused.
            Assert.InRange(P.GetBarrierUnlockTime() - Now, 1795, 1800);
            Assert.InRange(P.GetBarrierUnlock().AdCoolDownTime - Now, kGame.kBarrierAdCooldownTime - 5, kGame.kBarrierAdCooldownTime);
            Assert.False(Standin.Engine.Tap("UnlockBarrierPatch/reduceTimerButton"));

            P.AddSuperCash(100);
            gems = P.SuperCash;
            // The gem price is read just before the tap, from the seconds left at that moment.
            double price = U.GetSuperCashAmount(P.GetBarrierUnlockTime() - Now);
            Tap("UnlockBarrierPatch/instantUnlockButton");
            Assert.Equal(gems - price, P.SuperCash);
            Assert.True(Shown("UnlockBarrierPatch/removeButton"));
        }

        [Fact]
        public void ScrollArrowsShowOnceThereIsRoomToScrollAndScrollTheView()
        {
            StartWithFarms(1);
            Standin.Engine.SetMouseWheel(-1f);
            Run(0.5f);
            // With one farm, wheel scrolling brings up neither arrow.
            Assert.False(Shown("scrollUpButton") || Shown("scrollDownButton"));

            // StartWithFarms begins a new save, so this part starts fresh with five farms.
            StartWithFarms(5);
            Standin.Engine.SetMouseWheel(-1f);
            Run(0.5f);
            Assert.True(Shown("scrollDownButton"));

            Tap("scrollDownButton");
            PinchableScrollRect scroll = GameObject.Find("Gameplay/scrollRect").GetComponent<PinchableScrollRect>();
            // The precision of 3 compares both values rounded to three decimal places.
            Assert.Equal((5 * 1.1666666f + 1f) * 0.028571429f, scroll.verticalNormalizedPosition, 3);
            Assert.True(Shown("scrollUpButton") && !Shown("scrollDownButton"));
            Tap("scrollUpButton");
            Assert.Equal(0f, scroll.verticalNormalizedPosition, 3);
            Assert.True(Shown("scrollDownButton"));
        }

        [Fact]
        public void ManagerBoostPlaysTheBoostAnimationOnTheTractorAndShakesTheWorldBack()
        {
            StartWithFarms(1);
            HireManager("tractorManagerButton");
            Transform world = GameObject.Find("content/world").transform;
            Vector3 rest = world.localPosition;

            Tap("boostButton");
            Assert.Contains("BoostAnimation", Screen("Tractor"));
            // Boosting marks the tractor and moves the world within a second; one more second
            // returns the world to rest and removes the animation.
            Assert.True(SecondsUntil(() => world.localPosition != rest) < 1f);
            Run(1f);

            Assert.Equal(rest, world.localPosition);
            Assert.DoesNotContain("BoostAnimation", Screen("Tractor"));
        }
    }
}
