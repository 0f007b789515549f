/*
 * Covers what happens around pause, resume and restart: last play time is saved, notifications are
 * scheduled, capped offline earnings are paid, the daily bonus advances, the rate-us prompt shows,
 * bird video rewards appear and run out, and the gift ad pays. Time moves only through
 * Standin.Engine, and Now is cUtils' system time in seconds. BuyFarmsUpTo funds Farm 1's upgrades
 * and patch purchases. RunUntilShown steps one simulated second at a time until a named object
 * exists, and fails with a screen dump once a limit is reached.
 */
using System.Linq;
using Area730.Notifications;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SessionTests
    {
        private static cPlayer Player => Singleton<cPlayer>.Instance;
        private static cMasterPrefs Prefs => Singleton<cMasterPrefs>.Instance;
        private static int Now => Singleton<cUtils>.Instance.GetSystemTimeNow();
        private static string Currency(double value) => Singleton<cUtils>.Instance.GetUICurrency(value);

        /// <summary>Farm 1 to level 10 (buying waits on it), then farms bought by taps up to the count.</summary>
        private static void BuyFarmsUpTo(int farms)
        {
            Player.AddCoins(1e6);
            // Nine taps take farm 1 from level 1 to 10 at one level per tap. The cap ends the loop
            // even if a tap does not raise the level.
            for (int taps = 0; taps < 9 && Player.GetPlayerFarms()[0].Level < 10; taps++)
            {
                GameHarness.Tap("FarmPatch1/upgradeButton");
            }
            // At most farms taps are made, and the loop stops early once the farm count is
            // reached.
            for (int taps = 0; taps < farms && Player.GetPlayerFarms().Count < farms; taps++)
            {
                GameHarness.Tap("UnlockFarmPatch/unlockFarmPatchButton");
            }
        }

        private static void RunUntilShown(string path, float maxSeconds)
        {
            // The limit is checked before each step, so a limit of 91 allows 91 steps (t from 0 to
            // 90) before failing. One extra frame runs after the object appears, before returning.
            for (float t = 0; GameObject.Find(path) == null; t += 1f)
            {
                Assert.True(t < maxSeconds, path + " did not show in " + maxSeconds + " s\n" + GameHarness.Screen());
                Standin.Engine.Run(1f);
            }
            Standin.Engine.Frame();
        }

        [Fact]
        public void PauseSavesTimeAndSchedulesNotificationsThenResumeAndLaterStartPayCappedOfflineEarnings()
        {
            GameHarness.StartAfterTutorial();
            Player.AddCoins(1000);
            GameHarness.Tap("FarmPatch1/managerButton");
            GameHarness.Tap("Managers/hireButton");
            GameHarness.Tap("manager0/assignButton");
            GameHarness.Tap("Managers/closeButton");
            // The tractor and van managers are hired and assigned directly through the singletons;
            // only the farm manager goes through the UI.
            Singleton<cGameplay>.Instance.AssignTractorManager(Singleton<cManager>.Instance.HireManager(ContinentID.Crops, RegionID.Corn, ManagerType.Tractor));
            Singleton<cGameplay>.Instance.AssignMiniVanManager(Singleton<cManager>.Instance.HireManager(ContinentID.Crops, RegionID.Corn, ManagerType.MiniVan));
            // A barrier that unlocks an hour from now produces the fifth notification.
            Player.SetBarrierUnlockState(false, Now + 3600, ContinentID.Crops, RegionID.Corn);
            double idleCash = Player.GetIdleCash();
            Assert.True(idleCash > 0);
            // The last play time is set 5000 s in the past, so the range check after the pause
            // shows the pause replaced it with the current time.
            Prefs.SetLastGamePlayTime(ContinentID.Crops, RegionID.Corn, Now - 5000);

            Standin.Engine.Pause(true);

            Assert.InRange(Prefs.GetLastGamePlayTime(ContinentID.Crops, RegionID.Corn), Now - 1, Now);
            // Delay is divided by 1000 into seconds: 4 hours, 1 day, 3 days and 7 days.
            Assert.Equal(new long[] { 14400, 86400, 259200, 604800 }, AndroidNotifications.Scheduled.Take(4).Select(n => n.Delay / 1000));
            // Allows up to 10 s to pass between setting the barrier time and scheduling.
            Assert.InRange(AndroidNotifications.Scheduled[4].Delay / 1000, 3590, 3600);
            // The first message quotes idle cash times 14400, which is four hours of earnings.
            Assert.Equal("Howdy! Come spend your $" + Currency(idleCash * 14400), AndroidNotifications.Scheduled[0].Message);
            Assert.Equal("Bridge is ready to unlock!", AndroidNotifications.Scheduled[4].Message);

            // Four days away (capped at three); resumed just after a van delivery so none lands during the collect.
            Prefs.SetLastGamePlayTime(ContinentID.Crops, RegionID.Corn, Now - 4 * 86400);
            double coins = GameHarness.Coins;
            // Runs up to 900 frames until coins change, which marks a delivery. Coins are captured
            // after it, so the later sum counts only the offline pay.
            for (int frame = 0; frame < 900 && GameHarness.Coins == coins; frame++)
            {
                Standin.Engine.Frame();
            }
            coins = GameHarness.Coins;
            Standin.Engine.Pause(false);
            Standin.Engine.Run(1f);

            // The pay is capped at kMaxOfflineTime seconds of idle cash, not the four days that
            // were set.
            double offline = kGame.kMaxOfflineTime * idleCash;
            string screen = GameHarness.Screen("Welcome");
            Assert.Contains("offlineTimeText \"You were away for " + Singleton<cUtils>.Instance.GetUITimeFormat(kGame.kMaxOfflineTime) + "\"", screen);
            Assert.Contains("offlineEarningsText \"" + Currency(offline) + "\"", screen);
            GameHarness.Tap("Welcome/collectButton");
            Standin.Engine.Run(3f);
            Assert.Equal(coins + offline, GameHarness.Coins, 6);
            Assert.Null(GameObject.Find("Welcome"));
            // After collecting, the offline time is back to 0 or 1.
            Assert.InRange(Singleton<cGame>.Instance.GetOfflineTime(), 0, 1);

            // A restart with the same four-day gap shows the same capped earnings again.
            Prefs.SetLastGamePlayTime(ContinentID.Crops, RegionID.Corn, Now - 4 * 86400);
            GameHarness.Restart();
            Assert.Contains("offlineEarningsText \"" + Currency(offline) + "\"", GameHarness.Screen("Welcome"));
        }

        [Fact]
        public void WithoutIdleCashOrNotificationsPauseSchedulesNothingAndResumeShowsNoWelcome()
        {
            GameHarness.StartAfterTutorial();
            // With no managers there is no idle cash, and notifications are turned off as well.
            Prefs.IsNotificationOn = false;

            Standin.Engine.Pause(true);
            Assert.Empty(AndroidNotifications.Scheduled);
            // A day away still brings no Welcome screen on resume.
            Prefs.SetLastGamePlayTime(ContinentID.Crops, RegionID.Corn, Now - 86400);
            Standin.Engine.Pause(false);
            Standin.Engine.Run(1f);

            Assert.Null(GameObject.Find("Welcome"));
        }

        [Fact]
        public void DailyBonusOnALaterStartPaysTheDaysRewardAndTheNextDayIsDueADayLater()
        {
            GameHarness.StartAfterTutorial();
            // The first restart after the tutorial offers day 1, a reward of 500000 coins.
            GameHarness.Restart();
            string screen = GameHarness.Screen("DailyBonus");
            Assert.Contains("dayText \"Day 1\"", screen);
            Assert.Contains("rewardText \"" + Currency(500000) + " Coins\"", screen);
            double coins = GameHarness.Coins;

            GameHarness.Tap("DailyBonus/claimButton");
            Standin.Engine.Run(3f);

            Assert.Equal(coins + 500000, GameHarness.Coins);
            Assert.Equal(2, Prefs.DailyBonusClaimDay);
            // The next claim is due 86400 s, one day, after the claim; one second is allowed for
            // elapsed time.
            Assert.InRange(Prefs.DailyBonusClaimTime - Now, 86399, 86400);
            GameHarness.Restart();
            Assert.Null(GameObject.Find("DailyBonus"));
            // Moving the due time to now makes the next restart offer day 2.
            Prefs.DailyBonusClaimTime = Now;
            GameHarness.Restart();
            Assert.Contains("dayText \"Day 2\"", GameHarness.Screen("DailyBonus"));
        }

        [Fact]
        public void DailyBonusGemDayPaysGemsAndDaySevenWrapsToDayOne()
        {
            GameHarness.StartAfterTutorial();
            // Day 7 pays 25 gems, and after the claim the day wraps back to 1.
            Prefs.DailyBonusClaimDay = 7;
            GameHarness.Restart();
            Assert.Contains("rewardText \"25 Gems\"", GameHarness.Screen("DailyBonus"));
            double gems = Player.SuperCash;

            GameHarness.Tap("DailyBonus/claimButton");
            Standin.Engine.Run(3f);

            Assert.Equal(gems + 25, Player.SuperCash);
            Assert.Equal(1, Prefs.DailyBonusClaimDay);
        }

        [Fact]
        public void RateUsOpensOnFarmThreeAndRatingOpensTheStorePageForGood()
        {
            GameHarness.StartAfterTutorial();
            BuyFarmsUpTo(3);
            // The prompt must not show 1 s after the third farm is bought, but must be tappable
            // after 2 s.
            Standin.Engine.Run(1f);
            Assert.Null(GameObject.Find("RateUs"));
            Standin.Engine.Run(1f);

            GameHarness.Tap("RateUs/rateButton");

            Assert.True(GameHarness.Logged("OpenURL: " + kGame.kRateUsURL));
            Assert.Null(GameObject.Find("RateUs"));
            Assert.True(Prefs.IsRateUsComplete);
        }

        [Fact]
        public void RateUsLaterCountsTheShowing()
        {
            GameHarness.StartAfterTutorial();
            // Starting the show count at 4 lets the test check that choosing later raises it by
            // exactly one.
            Prefs.CurrentRateUsShowCount = 4;
            BuyFarmsUpTo(3);
            Standin.Engine.Run(2f);

            GameHarness.Tap("RateUs/laterButton");

            Assert.Null(GameObject.Find("RateUs"));
            Assert.Equal(5, Prefs.CurrentRateUsShowCount);
            Assert.False(Prefs.IsRateUsComplete);
            Assert.False(GameHarness.Logged("OpenURL"));
        }

        [Fact]
        public void BirdFliesEveryNinetySecondsWithTwoFarmsAndItsVideoPaysTheOfferedReward()
        {
            GameHarness.StartAfterTutorial();
            BuyFarmsUpTo(2);
            // No bird at 89 s; there is one by 91 s.
            Standin.Engine.Run(89f);
            Assert.Null(GameObject.Find("birdBtn"));
            Standin.Engine.Run(2f);

            // Two taps 0.3 s apart remove the bird and open the video offer.
            GameHarness.Tap("birdBtn");
            Standin.Engine.Run(0.3f);
            Standin.Engine.Tap("birdBtn");
            Standin.Engine.Run(0.3f);
            Assert.Null(GameObject.Find("birdBtn"));
            Assert.Contains("rewardText \"" + Currency(500000) + " Coins\"", GameHarness.Screen("VideoAd"));
            double coins = GameHarness.Coins;
            GameHarness.Tap("VideoAd/watchButton");
            Standin.Engine.Run(3f);

            Assert.True(GameHarness.Logged("cAds: ad finished 0"));
            Assert.Null(GameObject.Find("VideoAd"));
            Assert.Equal(coins + 500000, GameHarness.Coins);
        }

        [Fact]
        public void BirdVideosStopAfterThreeForEachFarmCountAndTenForTheSession()
        {
            GameHarness.StartAfterTutorial();
            // Videos allowed at farm counts 2 to 5. They add up to 3 + 3 + 3 + 1 = 10, so the last
            // count is cut short by the session limit. Each count runs one extra bird, whose tap
            // must show the "No more rewards" floater instead of VideoAd; with 2 farms that means
            // three videos and then a refused fourth bird.
            int[] videosAtFarmCount = { 3, 3, 3, 1 };
            for (int farms = 2; farms <= 5; farms++)
            {
                BuyFarmsUpTo(farms);
                for (int video = 0; video <= videosAtFarmCount[farms - 2]; video++)
                {
                    RunUntilShown("birdBtn", 91f);
                    GameHarness.Tap("birdBtn");
                    if (video < videosAtFarmCount[farms - 2])
                    {
                        Assert.True(GameObject.Find("VideoAd") != null, "farms " + farms + " video " + video + GameHarness.Screen("Top"));
                        GameHarness.Tap("VideoAd/watchButton");
                        Standin.Engine.Run(3f);
                    }
                }
                Assert.Null(GameObject.Find("VideoAd"));
                Assert.Contains("\"No more rewards for now!\"", GameHarness.Screen("Floater"));
                Standin.Engine.Run(1f);
            }
        }

        [Fact]
        public void GiftAppearsWhileAdsAreAvailableAndItsAdPaysCash()
        {
            GameHarness.StartAfterTutorial();
            // A gift must appear within 150 s. Paying it out must not stop the next gift from
            // appearing.
            RunUntilShown("Gift", 150f);
            double coins = GameHarness.Coins;

            GameHarness.Tap("Gift");
            Standin.Engine.Run(3f);

            Assert.True(GameHarness.Logged("cAds: ad finished 0"));
            Assert.Null(GameObject.Find("Gift"));
            Assert.Equal(coins + 500000, GameHarness.Coins);
            RunUntilShown("Gift", 150f);
        }

        [Fact]
        public void GiftNeverAppearsWithoutAdsAndTappingItWithoutAdsPaysNothing()
        {
            GameHarness.StartAfterTutorial();
            cAds.AdsAvailable = false;
            // 151 s without ads shows no gift. Ads are then turned on only until the gift shows,
            // and turned off before it is tapped.
            Standin.Engine.Run(151f);
            Assert.Null(GameObject.Find("Gift"));
            cAds.AdsAvailable = true;
            RunUntilShown("Gift", 150f);
            cAds.AdsAvailable = false;
            double coins = GameHarness.Coins;

            GameHarness.Tap("Gift");
            Standin.Engine.Run(3f);

            // The tap gives a "No Ads Available!" message, the gift stays on screen, and no coins
            // are paid.
            Assert.Contains("No Ads Available!", GameHarness.Screen("Top"));
            Assert.NotNull(GameObject.Find("Gift"));
            Assert.Equal(coins, GameHarness.Coins);
        }
    }
}
