/*
 * Plays the HUD through the screen: money and idle-cash figures, buttons unlocked by farm count
 * with their tutorial arrows, timed boosts, the tutorial's seven steps, reward animations, the
 * mission bar and the spin wheel. Each test starts from GameHarness, advances game time with
 * Standin.Engine.Run and reads labels and dumps by scene path. Restart is used to check what
 * survives a second launch, and prefs are sometimes written directly to jump to a mission or end a
 * cooldown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HudTests
    {
        private static cPlayer Player
        {
            get { return Singleton<cPlayer>.Instance; }
        }

        private static cMasterPrefs Prefs
        {
            get { return Singleton<cMasterPrefs>.Instance; }
        }

        private static int Now
        {
            get { return Singleton<cUtils>.Instance.GetSystemTimeNow(); }
        }

        /// <summary>
        /// Counts dump lines under the path that contain TutorialArrow, so 0 means no arrow is
        /// shown.
        /// </summary>
        private static int Arrows(string path)
        {
            return GameHarness.Screen(path).Split('\n').Count(line => line.Contains("TutorialArrow"));
        }

        /// <summary>
        /// Farm 1 must reach level 10 before more farms can be bought. Count is the total owned, so
        /// BuyFarmsUpTo(1) after the tutorial only upgrades farm 1.
        /// </summary>
        private static void BuyFarmsUpTo(int count)
        {
            Player.AddCoins(1e7);
            while (Player.GetPlayerFarms()[0].Level < 10)
            {
                Tap("FarmPatch1/upgradeButton");
            }
            while (Player.GetPlayerFarms().Count < count)
            {
                Tap("UnlockFarmPatch/unlockFarmPatchButton");
            }
        }

        private static void HireManager(string button)
        {
            Tap(button);
            Tap("Managers/hireButton");
            Tap("manager0/assignButton");
        }

        [Fact]
        public void HudFiguresFollowTheGameAndButtonsComeWithFarmsTwoThreeFourEachWithOneArrow()
        {
            GameHarness.StartAfterTutorial();
            Player.AddCoins(1234566);
            Player.AddSuperCash(7);
            string hud = GameHarness.Screen("HUD");
            Assert.Contains("totalCashText \"1.23M\"", hud);
            Assert.Contains("superCashText \"7\"", hud);
            // Before any manager is hired, idle cash reads 0/s.
            Assert.Contains("idleCashText \"0/s\"", hud);
            Assert.Null(GameObject.Find("HUD/spinWheelButton"));

            BuyFarmsUpTo(2);
            // Each farm count unlocks one HUD button with exactly one arrow: 2 farms the spin
            // wheel, 3 the overview, 4 the shop.
            Assert.Equal(1, Arrows("HUD/spinWheelButton"));
            Assert.Null(GameObject.Find("HUD/farmOverviewButton"));
            BuyFarmsUpTo(3);
            Assert.Equal(1, Arrows("HUD/farmOverviewButton"));
            Assert.Null(GameObject.Find("HUD/shopButton"));
            BuyFarmsUpTo(4);
            Assert.Equal(1, Arrows("HUD/shopButton"));
            // The spin wheel was never tapped, so its arrow is still shown at four farms.
            Assert.Equal(1, Arrows("HUD/spinWheelButton"));

            Tap("HUD/farmOverviewButton");
            // Tapping a button clears its arrow for good; after Restart it stays gone while the
            // untouched shop arrow remains.
            Assert.Equal(0, Arrows("HUD/farmOverviewButton"));
            GameHarness.Restart();
            Assert.Equal(0, Arrows("HUD/farmOverviewButton"));
            Assert.Equal(1, Arrows("HUD/shopButton"));
        }

        [Fact]
        public void TimedMultiplierShowsWithItsTimeAndDoublesIdleCashOnlyUntilItEnds()
        {
            GameHarness.StartAfterTutorial();
            BuyFarmsUpTo(1);
            HireManager("FarmPatch1/managerButton");
            HireManager("tractorManagerButton");
            HireManager("miniVanManagerButton");
            cUtils utils = Singleton<cUtils>.Instance;
            double idle = Player.GetIdleCash();
            // With all three managers hired, idle cash is positive and the HUD shows it per
            // second.
            Assert.True(idle > 0);
            Assert.Equal(utils.GetUICurrency(idle) + "/s", Text("HUD/idleCashText"));

            int end = Now + 2;
            Prefs.SaveBoost(new mPlayerBoost { BoostMultiplier = 2, BoostEndTime = end });
            // The boost is saved to prefs to end 2 s from now, and SetPlayerBoost applies it at
            // once.
            Singleton<cGameplay>.Instance.SetPlayerBoost();
            Assert.Equal("x2", Text("HUD/boostFactorText"));
            // Shows 00:01 or 00:02 depending on how far the clock has moved.
            Assert.Matches("^00:0[12]$", Text("HUD/boostTimeText"));
            Assert.Equal(utils.GetUICurrency(2 * idle) + "/s", Text("HUD/idleCashText"));
            while (Now <= end)
            {
                Run(0.2f);
            }
            // Runs until the clock passes the end, then 1.5 s more before checking that the boost
            // is gone.
            Run(1.5f);
            Assert.Null(GameObject.Find("HUD/boostFactorText"));
            Assert.Equal(idle, Player.GetIdleCash());
            Assert.Equal(utils.GetUICurrency(idle) + "/s", Text("HUD/idleCashText"));
        }

        [Fact]
        public void TutorialLeadsStepByStepToCompletionAndASecondStartKeepsTheGame()
        {
            GameHarness.StartNew();
            Assert.Contains("stepText \"Step 1/7\"", GameHarness.Screen("TutorialDialog"));
            Tap("TutorialDialog/closeButton");
            Assert.Contains("Step 2/7", GameHarness.Screen("TutorialHint"));
            Assert.Equal(1, Arrows("UnlockFarmPatch"));
            Tap("UnlockFarmPatch/unlockFarmPatchButton");
            Assert.Contains("Step 3/7", GameHarness.Screen("TutorialHint"));
            // The tractor appears only at step 4 and the van only at step 5.
            Assert.Null(GameObject.Find("Tractor"));
            Tap("FarmPatch1/Farmer1");
            Run(20f);
            Assert.Contains("Step 4/7", GameHarness.Screen("TutorialHint"));
            Assert.Null(GameObject.Find("MiniVan1"));
            Tap("Tractor");
            Run(30f);
            Assert.Contains("Step 5/7", GameHarness.Screen("TutorialHint"));
            Tap("MiniVan1/miniVanButton");
            Run(30f);
            Assert.Contains("Step 6/7", GameHarness.Screen("TutorialHint"));
            Assert.Equal(1, Arrows("FarmPatch1/upgradeButton"));
            Tap("FarmPatch1/upgradeButton");
            Run(1f);
            // Step 7 comes as a dialog instead of a hint, and the tutorial counts as complete only
            // once it is closed.
            Assert.Null(GameObject.Find("TutorialHint"));
            Assert.Contains("Step 7/7", GameHarness.Screen("TutorialDialog"));
            Assert.False(Prefs.IsTutorialComplete);
            Assert.Null(GameObject.Find("HUD/missionBar"));

            Tap("TutorialDialog/closeButton");
            Assert.True(Prefs.IsTutorialComplete);
            Assert.True(GameHarness.Logged("PMS event: tutorialComplete"));
            Assert.True(GameHarness.Logged("GameAnalytics design event: TutorialComplete"));
            Assert.True(GameHarness.Logged("Adjust event: prb754"));
            // Completion also brings up the mission bar.
            Assert.NotNull(GameObject.Find("HUD/missionBar"));

            double coins = GameHarness.Coins;
            GameHarness.Restart();
            Assert.Equal(coins, GameHarness.Coins);
            // A second launch keeps the coins and farm 1 at level 2, and shows no tutorial.
            Assert.Equal(2, Player.GetPlayerFarms()[0].Level);
            Assert.Null(GameObject.Find("TutorialDialog"));
        }

        [Fact]
        public void RewardIconsFlyToTheCountersAndAddExactlyTheQuantity()
        {
            GameHarness.StartAfterTutorial();
            double coins = GameHarness.Coins;
            double gems = Player.SuperCash;
            Singleton<cHUD>.Instance.AnimateReward(1001, RewardType.Cash);
            Singleton<cHUD>.Instance.AnimateReward(37, RewardType.SuperCash);
            Standin.Engine.Frame();
            // One frame after the two rewards start, the animation's dump has over 24 lines of
            // icons in flight.
            Assert.True(GameHarness.Screen("HUD/rewardAnimation").Split('\n').Length > 24);
            Run(3f);
            // After 3 s, exactly the animated quantities have been added.
            Assert.Equal(coins + 1001, GameHarness.Coins);
            Assert.Equal(gems + 37, Player.SuperCash);
            Assert.Contains("superCashText \"" + (gems + 37) + "\"", GameHarness.Screen("HUD"));
        }

        [Fact]
        public void MissionBarShowsProgressMovesWithTheGamePaysOnClaimAndSurvivesARestart()
        {
            GameHarness.StartAfterTutorial();
            string bar = Bar();
            Assert.Contains("descriptionText \"Own 2 farms\"", bar);
            // The tutorial's farm counts toward "Own 2 farms", and claiming stays off until the
            // goal is met.
            Assert.Contains("progressText \"1/2\"", bar);
            Assert.Contains("rewardText \"Reward: 5 gems\"", bar);
            Assert.Contains("claimButton [button off]", bar);

            BuyFarmsUpTo(2);
            Assert.Contains("progressText \"2/2\"", Bar());
            double gems = Player.SuperCash;
            Tap("HUD/missionBar/claimButton");
            Run(3f);
            // The claim pays 5 gems once its 3 s animation has run.
            Assert.Equal(gems + 5, Player.SuperCash);
            // Mission 1 (farm 1 to level 10) is already met: it completes at once.
            bar = Bar();
            Assert.Contains("descriptionText \"Upgrade farm 1 to level 10\"", bar);
            Assert.Contains("progressText \"10/10\"", bar);
            Tap("HUD/missionBar/claimButton");
            // The next mission starts at 1/10, and two tractor upgrades bring it to 3/10.
            Assert.Contains("progressText \"1/10\"", Bar());
            Tap("tractorUpgradeButton");
            Tap("tractorUpgradeButton");
            Assert.Contains("progressText \"3/10\"", Bar());

            GameHarness.Restart();
            bar = Bar();
            Assert.Contains("descriptionText \"Upgrade the tractor to level 10\"", bar);
            // Mission and progress survive a restart, with claiming still off below the goal.
            Assert.Contains("progressText \"3/10\"", bar);
            Assert.Contains("claimButton [button off]", bar);
        }

        [Fact]
        public void SpinWheelFirstSpinIsFreeThenNeedsCooldownInternetAndAnAdAndPaysItsPrize()
        {
            GameHarness.StartAfterTutorial();
            BuyFarmsUpTo(2);
            Tap("HUD/spinWheelButton");
            string wheel = GameHarness.Screen("Boost");
            Assert.Contains("spinButtonText \"Free Spin!\"", wheel);
            Assert.Contains("prizeTexts1 \"500 coins\"", wheel);
            double coins = GameHarness.Coins;
            Tap("Boost/spinButton");
            Run(1f);
            Tap("Boost/closeButton");
            // Closing during the spin leaves the wheel open until its result is shown.
            Assert.NotNull(GameObject.Find("Boost"));
            Run(4f);
            Assert.Equal(coins + 500, GameHarness.Coins);
            wheel = GameHarness.Screen("Boost");
            Assert.Contains("resultText \"You won 500 coins!\"", wheel);
            // The cooldown after the free spin shows as 02:00 or a few seconds less.
            Assert.Matches("^Next spin in 0(2:00|1:5[0-9])$", Text("Boost/nextSpinText"));
            Assert.Contains("spinButton [button off]", wheel);
            Assert.True(Prefs.IsHudViewunLocked(HudUnlockButtonType.AdsBoost));

            // Sets the wheel's stored spin time to now; the spin button is expected to work 1.5 s
            // later.
            Prefs.SetSpinWheelTime(Now);
            Run(1.5f);
            Application.internetReachability = NetworkReachability.NotReachable;
            Tap("Boost/spinButton");
            Run(5f);
            Assert.Contains("titleText \"No Internet!\"", GameHarness.Screen("CommonDialog"));
            // Without internet, a dialog shows and the previous result stays unchanged.
            Assert.Contains("resultText \"You won 500 coins!\"", GameHarness.Screen("Boost"));
            Tap("CommonDialog/dialogButton");
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

            // The engine's Random is seeded alike on every boot: the ad spins land on 3K coins, 500 coins, x2.
            Assert.Equal("You won 3K coins!", SpinWithAd());
            // 500 coins from the free spin plus 3000 from this one.
            Assert.Equal(coins + 500 + 3000, GameHarness.Coins);
            // The middle spin's 500 coins are not checked.
            SpinWithAd();
            Assert.Equal("You won x2 for 5m!", SpinWithAd());
            Assert.Contains("multiplierText \"x2\"", GameHarness.Screen("PremiumBoostItem"));
            Tap("PremiumBoostItem/okButton");
            // Confirming the x2 prize shows it on the HUD with a five-minute timer.
            Assert.Equal("x2", Text("HUD/boostFactorText"));
            Assert.Matches("^0(5:00|4:5[0-9])$", Text("HUD/boostTimeText"));
            Tap("Boost/closeButton");
            Assert.Null(GameObject.Find("Boost"));

            Tap("FarmPatch1/Farmer1");
            Run(20f);
            Tap("Tractor");
            Run(30f);
            double stock = double.Parse(Text("stockpileText"));
            coins = GameHarness.Coins;
            Tap("MiniVan1/miniVanButton");
            Run(30f);
            Assert.True(stock > 0);
            // While x2 is active, a van delivery pays twice the stockpile.
            Assert.Equal(coins + 2 * stock, GameHarness.Coins);
        }

        [Fact]
        public void MissionsMoveOnlyForTheirOwnEventAndFarmAndEndAfterTheLast()
        {
            GameHarness.StartAfterTutorial();
            BuyFarmsUpTo(2);
            // Jumps straight to a mission index in prefs; Restart makes the bar read it.
            Prefs.CurrentMissionID = 6;
            GameHarness.Restart();
            Assert.Contains("descriptionText \"Upgrade farm 2 to level 25\"", Bar());
            Tap("FarmPatch1/upgradeButton");
            Assert.Contains("progressText \"1/25\"", Bar());
            Tap("FarmPatch2/upgradeButton");
            // Progress follows farm 2's level, so the first tap upgrades farm 1 and the count
            // stays at 1/25.
            Assert.Contains("progressText \"2/25\"", Bar());

            Prefs.CurrentMissionID = 9;
            GameHarness.Restart();
            Assert.Contains("progressText \"0/1\"", Bar());
            Singleton<cGameplay>.Instance.SpawnBird();
            Run(1f);
            Tap("Bird/birdBtn");
            GameHarness.Restart();
            // Progress from tapping the bird is saved and still reads 1/1 after Restart.
            Assert.Contains("progressText \"1/1\"", Bar());

            Prefs.CurrentMissionID = 21;
            GameHarness.Restart();
            // An index past the last mission shows the completion text and no claim button.
            Assert.Contains("descriptionText \"All missions complete!\"", Bar());
            Assert.Null(GameObject.Find("HUD/missionBar/claimButton"));
        }

        [Fact]
        public void WheelClosedBeforeTheFreeSpinKeepsItFreeAndWithoutAnAdNothingSpins()
        {
            GameHarness.StartAfterTutorial();
            BuyFarmsUpTo(2);
            Tap("HUD/spinWheelButton");
            Assert.Equal(0, Arrows("HUD/spinWheelButton"));
            Assert.Contains("spinWheelButton [button off]", GameHarness.Screen("HUD"));
            Tap("Boost/closeButton");
            Assert.Null(GameObject.Find("Boost"));
            Assert.Equal(1, Arrows("HUD/spinWheelButton"));
            // Opening the wheel clears the arrow and disables the HUD button; closing before
            // spinning restores both and keeps the spin free.
            Assert.Contains("spinWheelButton [button]", GameHarness.Screen("HUD"));

            Tap("HUD/spinWheelButton");
            Assert.Contains("spinButtonText \"Free Spin!\"", GameHarness.Screen("Boost"));
            Tap("Boost/spinButton");
            Run(6f);
            Assert.Matches("^0(2:00|1:5[0-9])$", Text("HUD/spinWheelButton/spinWheelTimerText"));
            double coins = GameHarness.Coins;
            cAds.AdsAvailable = false;
            // With ads unavailable no spin happens, so the helper returns the earlier result text
            // unchanged and no coins are added.
            Assert.Equal("You won 500 coins!", SpinWithAd());
            Assert.Contains("titleText \"No Ads Available!\"", GameHarness.Screen("CommonDialog"));
            Assert.Equal(coins, GameHarness.Coins);
            Assert.Contains("spinWheelTimerText \"Spin!\"", GameHarness.Screen("HUD"));
        }

        /// <summary>
        /// Ends the cooldown, taps spin and waits 6 s for the result; if nothing spins, the result
        /// label still holds the last spin's text.
        /// </summary>
        private static string SpinWithAd()
        {
            Prefs.SetSpinWheelTime(Now);
            Run(1.5f);
            Tap("Boost/spinButton");
            Run(6f);
            return Text("Boost/resultText");
        }

        private static void Tap(string path)
        {
            GameHarness.Tap(path);
        }

        private static void Run(float seconds)
        {
            Standin.Engine.Run(seconds);
        }

        private static string Bar()
        {
            return GameHarness.Screen("HUD/missionBar");
        }

        private static string Text(string path)
        {
            // Throws if the path is not on screen, which fails the test at that point.
            return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;
        }
    }
}
