/*
 * Exercises manager hiring, assignment, boosts, selling and the farm overview screen by driving
 * the game through GameHarness taps and simulated time, then checking rendered text and singleton
 * state. The rendered screen is plain text with lines of the form `name "value"`, and assertions
 * search it for such lines. The helpers read the gameplay singleton, level the first farm patch,
 * buy more patches, and hire and assign a manager from whichever button opens the Managers panel.
 * Every test starts after the tutorial. Boost and cooldown timers are ended by setting BoostTime
 * or ReadyTime one second in the past and then running briefly, instead of waiting out the full
 * duration.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ManagerTests
    {
        /// <summary>
        /// This is a getter rather than a cached field, so each use reads whatever
        /// Singleton&lt;cGameplay&gt; holds at that moment, including after GameHarness.Restart.
        /// </summary>
        internal static cGameplay Gameplay { get { return Singleton<cGameplay>.Instance; } }

        /// <summary>
        /// The view at index 0 of the gameplay's patch views, which the tests address on screen as
        /// FarmPatch1.
        /// </summary>
        internal static vFarmPatch Farm1 { get { return Gameplay.FarmPatchViews[0]; } }

        /// <summary>
        /// A substring check against the rendered text under path; with path left null, whatever
        /// GameHarness.Screen returns for null is searched instead.
        /// </summary>
        internal static void AssertShows(string text, string path = null)
        {
            Assert.Contains(text, GameHarness.Screen(path));
        }

        /// <summary>
        /// The large coin grant comes first so upgrade taps are not refused for cost. The loop
        /// re-reads the level after every tap, and if the farm is already at or above the target it
        /// taps nothing.
        /// </summary>
        internal static void LevelFarm1To(int level)
        {
            Singleton<cPlayer>.Instance.AddCoins(1e6);
            while (Farm1.playerFarmModel.Level < level)
            {
                GameHarness.Tap("FarmPatch1/upgradeButton");
            }
        }

        /// <summary>
        /// Farm 1 is brought to level 10 before any unlock tap. Each tap is followed by one
        /// simulated second so the new patch view can appear before Count is checked again;
        /// BuyFarms(3) keeps tapping until three patch views exist.
        /// </summary>
        internal static void BuyFarms(int count)
        {
            LevelFarm1To(10);
            while (Gameplay.FarmPatchViews.Count < count)
            {
                GameHarness.Tap("UnlockFarmPatch/unlockFarmPatchButton");
                Standin.Engine.Run(1f);
            }
        }

        /// <summary>
        /// Finds the newest row by counting the indented lines that consist only of "manager" plus
        /// digits. Multiline lets ^ and $ match on each line, and the trailing $ rules out lines
        /// such as managerText. With rows manager0 and manager1 the count is 2, so last is 1 and
        /// manager1/assignButton is tapped.
        /// </summary>
        internal static void HireAndAssign(string openButton)
        {
            GameHarness.Tap(openButton);
            GameHarness.Tap("Managers/hireButton");
            int last = Regex.Matches(GameHarness.Screen("Managers"), @"^\s+manager\d+$", RegexOptions.Multiline).Count - 1;
            GameHarness.Tap("Managers/manager" + last + "/assignButton");
            GameHarness.Tap("Managers/closeButton");
        }

        /// <summary>
        /// Covers the first farmer price of 50: 49 coins are refused with a floater and no charge,
        /// and exactly 50 leaves 0. After the hire, the farmer price rises to 300 while the tractor
        /// price stays at 100.
        /// </summary>
        [Fact]
        public void HiringChargesTheNextPriceListsTheManagerAndRaisesThePriceButNotWithTooFewCoins()
        {
            GameHarness.StartAfterTutorial();
            cPlayer player = Singleton<cPlayer>.Instance;
            GameHarness.Tap("FarmPatch1/managerButton");
            AssertShows("hireCostText \"Hire: 50\"", "Managers");

            // Subtracting Coins minus 49 leaves exactly 49, one coin short of the 50 price.
            player.SubtractCoins(ContinentID.Crops, GameHarness.Coins - 49);
            GameHarness.Tap("Managers/hireButton");
            AssertShows("messageText \"Not Enough Coins!\"", "Floater");
            Assert.Equal(49, GameHarness.Coins);
            Assert.Null(GameObject.Find("Managers/manager0"));

            player.AddCoins(1);
            GameHarness.Tap("Managers/hireButton");
            Assert.Equal(0, GameHarness.Coins);
            // Single also asserts that exactly one Corn farmer manager exists after the successful
            // hire.
            mPlayerManager hired = Singleton<cManager>.Instance.GetManagers(ContinentID.Crops, RegionID.Corn, ManagerType.Farmer).Single();
            string row = GameHarness.Screen("Managers/manager0");
            Assert.Contains("nameText \"" + hired.Name + "\"", row);
            Assert.Contains("rankText \"Executive\"", row);
            // Any boost description is accepted, as long as it ends with the ten-minute duration.
            Assert.Matches("boostText \".+ for 10m\"", row);
            Assert.Contains("stateText \"Available\"", row);
            Assert.Equal(300, Singleton<cManager>.Instance.GetNextManagerCost(ContinentID.Crops, RegionID.Corn, ManagerType.Farmer));
            AssertShows("hireCostText \"Hire: 300\"", "Managers");
            // The tractor price is still 100 after a farmer hire, which shows the next-manager
            // cost is kept per manager type.
            Assert.Equal(100, Singleton<cManager>.Instance.GetNextManagerCost(ContinentID.Crops, RegionID.Corn, ManagerType.Tractor));
        }

        [Fact]
        public void AnAssignedFarmManagerKeepsTheFarmerWorkingUntilUnassigned()
        {
            GameHarness.StartAfterTutorial();
            Singleton<cPlayer>.Instance.AddCoins(1000);
            // 1000 coins covers the 50 hire.
            HireAndAssign("FarmPatch1/managerButton");
            AssertShows("managerText \"Executive Manager\"", "FarmPatch1");
            AssertShows("boostTimerText \"Boost Ready\"", "FarmPatch1");

            // With no taps at all, the cart value must be positive after 40 s and still growing
            // after another 40 s; this is how the assigned manager is shown to keep the farmer
            // working.
            Standin.Engine.Run(40f);
            double harvested = Farm1.CartHarvestValue;
            Standin.Engine.Run(40f);
            Assert.True(harvested > 0 && Farm1.CartHarvestValue > harvested);

            GameHarness.Tap("FarmPatch1/managerButton");
            GameHarness.Tap("Managers/unassignButton");
            GameHarness.Tap("Managers/closeButton");
            AssertShows("managerText \"Hire Manager\"", "FarmPatch1");
            // The 30 s wait comes before the baseline is taken, so the equality below only covers
            // the 40 s that follow the unassignment.
            Standin.Engine.Run(30f);
            harvested = Farm1.CartHarvestValue;
            Standin.Engine.Run(40f);
            Assert.Equal(harvested, Farm1.CartHarvestValue);
        }

        [Fact]
        public void TractorAndVanManagersRunTheirStagesAndIdleCashShowsOnlyWhileBothWork()
        {
            GameHarness.StartAfterTutorial();
            // LevelFarm1To also grants 1e6 coins, which pays for the three hires that follow.
            LevelFarm1To(5);
            HireAndAssign("FarmPatch1/managerButton");
            HireAndAssign("tractorManagerButton");
            AssertShows("tractorManagerText \"" + Gameplay.PlayerTractorManager.Rank + " Manager\"");
            AssertShows("tractorBoostTimerText \"Boost Ready\"");
            // With the farm and tractor managers assigned but no van manager, idle cash still
            // reads 0/s.
            AssertShows("idleCashText \"0/s\"");

            HireAndAssign("miniVanManagerButton");
            // The van's ManagerID is looked up in cManager so the assignment is checked on both
            // the van and the manager record.
            int vanManagerID = Gameplay.PlayerMiniVan.ManagerID;
            Assert.True(Singleton<cManager>.Instance.GetManager(ContinentID.Crops, RegionID.Corn, vanManagerID).IsAssigned);
            AssertShows("miniVanManagerText \"Senior Manager\"");
            AssertShows("miniVanBoostTimerText \"Boost Ready\"");
            Assert.True(Singleton<cPlayer>.Instance.GetIdleCash() > 0);
            Assert.DoesNotContain("idleCashText \"0/s\"", GameHarness.Screen());

            // Ninety simulated seconds with no taps must raise coins, which relies on the tractor
            // and van stages being run by their managers.
            double coins = GameHarness.Coins;
            Standin.Engine.Run(90f);
            Assert.True(GameHarness.Coins > coins, "the tractor and the van carried the harvest by themselves");

            GameHarness.Tap("tractorManagerButton");
            GameHarness.Tap("Managers/unassignButton");
            // Removing only the tractor manager brings idle cash back to 0/s, so idle cash needs
            // both stages managed.
            AssertShows("idleCashText \"0/s\"");
            AssertShows("tractorManagerText \"Hire Manager\"");
        }

        [Fact]
        public void BoostedTractorAndVanManagersStayAssignedUnsellableAndLoadOnTheNextStart()
        {
            GameHarness.StartAfterTutorial();
            LevelFarm1To(5);
            // The same sequence runs for the tractor panel and then the van panel: hire and
            // assign, boost, reopen, then check the row.
            foreach (string openButton in new[] { "tractorManagerButton", "miniVanManagerButton" })
            {
                HireAndAssign(openButton);
                GameHarness.Tap(openButton);
                GameHarness.Tap("Managers/boostButton");
                GameHarness.Tap("Managers/closeButton");
                GameHarness.Tap(openButton);
                // Row manager0 is checked in each panel because one manager of that panel's type
                // has been hired.
                AssertShows("stateText \"Assigned\"", "Managers/manager0");
                AssertShows("sellButton [button off]", "Managers/manager0");
                GameHarness.Tap("Managers/closeButton");
            }

            // After Restart, both boosted managers must be reloaded into gameplay with their ranks
            // shown.
            GameHarness.Restart();
            Assert.NotNull(Gameplay.PlayerTractorManager);
            Assert.NotNull(Gameplay.PlayerMiniVanManager);
            AssertShows("tractorManagerText \"" + Gameplay.PlayerTractorManager.Rank + " Manager\"");
            AssertShows("miniVanManagerText \"" + Gameplay.PlayerMiniVanManager.Rank + " Manager\"");
        }

        [Fact]
        public void BuyPatchGemPriceFollowsIdleCashWithoutARestart()
        {
            GameHarness.StartAfterTutorial();
            LevelFarm1To(5);
            // Before any manager is assigned, the gem unlock button is absent.
            Assert.Null(GameObject.Find("UnlockFarmPatch/unlockFarmPatchSuperCashButton"));
            // The coin cost of patch number 2 is read before the hires, and the expected gem price
            // is derived from it.
            double unlockCost = Singleton<cFarm>.Instance.GetFarmUnlockCost(ContinentID.Crops, RegionID.Corn, 2);
            HireAndAssign("FarmPatch1/managerButton");
            HireAndAssign("tractorManagerButton");
            HireAndAssign("miniVanManagerButton");
            // The gem price must be shown right after the third assignment, with no Restart in
            // between.
            AssertShows("superCashCostText \"" + Gameplay.GetSuperCashToUnlockFarm(unlockCost) + "\"", "UnlockFarmPatch/unlockFarmPatchSuperCashButton");
        }

        [Fact]
        public void SellingAManagerRefundsHalfItsPriceAndRemovesIt()
        {
            GameHarness.StartAfterTutorial();
            Singleton<cPlayer>.Instance.AddCoins(1000);
            GameHarness.Tap("FarmPatch1/managerButton");
            GameHarness.Tap("Managers/hireButton");
            double coins = GameHarness.Coins;
            GameHarness.Tap("Managers/manager0/sellButton");
            // A manager bought for 50 sells for 25, which is half its price.
            Assert.Equal(coins + 25, GameHarness.Coins);
            Assert.Null(GameObject.Find("Managers/manager0"));
            Assert.Empty(Singleton<cManager>.Instance.GetManagers(ContinentID.Crops, RegionID.Corn));
        }

        [Fact]
        public void ManagerBoostCutsTheUpgradeCostForItsTimeThenWaitsAndIsReadyAgain()
        {
            GameHarness.StartAfterTutorial();
            Singleton<cPlayer>.Instance.AddCoins(1000);
            GameHarness.Tap("FarmPatch1/managerButton");
            GameHarness.Tap("Managers/hireButton");
            cManager managers = Singleton<cManager>.Instance;
            mPlayerManager hired = managers.GetManagers(ContinentID.Crops, RegionID.Corn)[0];
            // The boost type is overwritten and saved back through UpdateManager, so the test does
            // not depend on which boost type the hire came with.
            hired.BoostType = ManagerBoostType.CostCutter;
            managers.UpdateManager(ContinentID.Crops, RegionID.Corn, hired);
            GameHarness.Tap("Managers/manager0/assignButton");
            AssertShows("boostStateText \"Boost Ready\"", "Managers");
            // The full upgrade cost is read at the current level, before the boost starts.
            double fullCost = Singleton<cFarm>.Instance.GetUpgradeCost(Farm1.playerFarmModel.Level, 1, 1);

            GameHarness.Tap("Managers/boostButton");
            // The pattern accepts 9m 59s because a second may tick over before the screen is read.
            Assert.Matches("boostStateText \"Boost (10m|9m 59s)\"", GameHarness.Screen("Managers"));
            AssertShows("boostButton [button off]", "Managers");
            AssertShows("boostTimerText \"Boost", "FarmPatch1");
            GameHarness.Tap("Managers/closeButton");
            double coins = GameHarness.Coins;
            GameHarness.Tap("FarmPatch1/upgradeButton");
            // The charge must be half the full cost to 6 decimal places; with a full cost of 100,
            // coins drop by 50.
            Assert.Equal(fullCost / 2, coins - GameHarness.Coins, 6);

            mPlayerManager working = Farm1.playerManager;
            // Setting BoostTime one second in the past and running 1.5 s lets the game see that
            // the boost has expired, which starts the cooldown.
            working.BoostTime = Singleton<cUtils>.Instance.GetSystemTimeNow() - 1;
            Standin.Engine.Run(1.5f);
            GameHarness.Tap("FarmPatch1/managerButton");
            AssertShows("boostStateText \"Ready in ", "Managers");
            // The cost is read again because the upgrade at 201 raised the level; this time it
            // must be shown at the full, uncut price.
            fullCost = Singleton<cFarm>.Instance.GetUpgradeCost(Farm1.playerFarmModel.Level, 1, 1);
            AssertShows("upgradeCostText \"" + Singleton<cUtils>.Instance.GetUICurrency(fullCost) + "\"", "FarmPatch1");

            // The same trick on ReadyTime ends the cooldown. The Managers panel opened at 207 is
            // still open, so it can be checked and boosted again.
            working.ReadyTime = Singleton<cUtils>.Instance.GetSystemTimeNow() - 1;
            Standin.Engine.Run(1.5f);
            AssertShows("boostStateText \"Boost Ready\"", "Managers");
            AssertShows("boostTimerText \"Boost Ready\"", "FarmPatch1");
            GameHarness.Tap("Managers/boostButton");
            Assert.Matches("boostStateText \"Boost (10m|9m 59s)\"", GameHarness.Screen("Managers"));
        }

        /// <summary>
        /// Cuts the overview text from the detailsText line of the named stage up to the next
        /// detailsText, or to the end for the last stage. The search starts at 1 to skip the match
        /// at position 0. If the stage is missing, IndexOf gives -1 and Substring throws, which
        /// fails the test.
        /// </summary>
        private static string Row(string overview, string details)
        {
            string row = overview.Substring(overview.IndexOf("detailsText \"" + details + "\""));
            int next = row.IndexOf("detailsText", 1);
            return next < 0 ? row : row.Substring(0, next);
        }

        [Fact]
        public void FarmOverviewShowsEveryStageWithItsManagerExtractionShareAndTheTotal()
        {
            GameHarness.StartAfterTutorial();
            // After BuyFarms(3), farm 1 is at level 10 and farms 2 and 3 are new. This is why the
            // extraction values below are read at levels 10 and 1.
            BuyFarms(3);
            HireAndAssign("FarmPatch1/managerButton");
            HireAndAssign("FarmPatch2/managerButton");
            GameHarness.Tap("HUD/farmOverviewButton");

            string overview = GameHarness.Screen("FarmOverview");
            // The stage rows must appear in this order: the three farms, then Tractor, then Mini
            // Van.
            string[] rows = overview.Split('\n').Where(line => line.Contains("detailsText")).Select(line => line.Trim()).ToArray();
            Assert.Equal(new[] { "detailsText \"Farm 1\"", "detailsText \"Farm 2\"", "detailsText \"Farm 3\"", "detailsText \"Tractor\"", "detailsText \"Mini Van\"" }, rows);
            cFarm farms = Singleton<cFarm>.Instance;
            double farm1 = farms.GetTotalExtraction(1, 10, ContinentID.Crops, RegionID.Corn);
            double farm2 = farms.GetTotalExtraction(2, 1, ContinentID.Crops, RegionID.Corn);
            string row1 = Row(overview, "Farm 1");
            Assert.Contains("managerNameText \"" + Farm1.playerManager.Name + "\"", row1);
            Assert.Contains("managerRankText \"Executive\"", row1);
            Assert.Matches("managerBoostTypeText \"(5x|-50%) ", row1);
            Assert.Contains("extractionPerSec \"" + Singleton<cUtils>.Instance.GetUICurrency(farm1) + "/s\"", row1);
            // Shares count only the managed farms: with farm1 = 3 and farm2 = 1, farm 1 shows 0.75
            // formatted with "P" in the current culture. Farm 3 has no manager and is left out of
            // both the shares and the total.
            Assert.Contains("contributionPercentage \"" + (farm1 / (farm1 + farm2)).ToString("P") + "\"", row1);
            Assert.Contains("contributionPercentage \"" + (farm2 / (farm1 + farm2)).ToString("P") + "\"", Row(overview, "Farm 2"));
            Assert.Contains("managerNameText \"No Manager Assigned!\"", Row(overview, "Farm 3"));
            Assert.Contains("totatExtractionPerSec \"" + Singleton<cUtils>.Instance.GetUICurrency(farm1 + farm2) + "/s\"", overview);
            GameHarness.Tap("FarmOverview/closeButton");
            // One frame is run after the close, before Find checks that the overview is gone.
            Standin.Engine.Frame();
            Assert.Null(GameObject.Find("FarmOverview"));
        }

        [Fact]
        public void ActivateAllAsksOnceThenNeedsInternetAndAnAdAndForcesEveryAssignedBoost()
        {
            GameHarness.StartAfterTutorial();
            BuyFarms(3);
            HireAndAssign("FarmPatch1/managerButton");
            HireAndAssign("tractorManagerButton");
            HireAndAssign("miniVanManagerButton");
            // The three model objects are captured up front, so their timers can be read and
            // changed directly later.
            mPlayerManager[] working = { Farm1.playerManager, Gameplay.PlayerTractorManager, Gameplay.PlayerMiniVanManager };
            GameHarness.Tap("HUD/farmOverviewButton");

            // The first press asks for confirmation in a dialog; confirming starts the boosts,
            // which are checked after 0.5 s.
            GameHarness.Tap("FarmOverview/activateAllBoostsButton");
            AssertShows("titleText \"Boost Managers\"", "CommonDialog");
            GameHarness.Tap("CommonDialog/dialogButton");
            Standin.Engine.Run(0.5f);
            Assert.All(working, manager => Assert.True(manager.RemainingBoostTime > 0));

            foreach (mPlayerManager manager in working)
            {
                manager.BoostTime = Singleton<cUtils>.Instance.GetSystemTimeNow() - 1;
            }
            Standin.Engine.Run(1.5f);
            Assert.All(working, manager => Assert.True(manager.RemainingBoostTime == 0 && manager.RemainingReadyTime > 0));
            // While all three managers are in cooldown, a second press opens no dialog and still
            // starts every boost.
            GameHarness.Tap("FarmOverview/activateAllBoostsButton");
            Assert.Null(GameObject.Find("CommonDialog"));
            Standin.Engine.Run(0.5f);
            Assert.All(working, manager => Assert.True(manager.RemainingBoostTime > 0));
            AssertShows("boostTimerText \"Boost ", "FarmPatch1");

            // Without internet, and then without ads, the press only shows a refusal dialog.
            Application.internetReachability = NetworkReachability.NotReachable;
            GameHarness.Tap("FarmOverview/activateAllBoostsButton");
            AssertShows("titleText \"No Internet!\"", "CommonDialog");
            GameHarness.Tap("CommonDialog/dialogButton");
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            cAds.AdsAvailable = false;
            GameHarness.Tap("FarmOverview/activateAllBoostsButton");
            AssertShows("titleText \"No Ads Available!\"", "CommonDialog");
            // Exactly two ShowAd log lines, one for each activation that went through; the two
            // refused presses logged none.
            Assert.Equal(2, Standin.Engine.Log.Count(line => line.Contains("cAds: ShowAd")));
        }
    }
}
