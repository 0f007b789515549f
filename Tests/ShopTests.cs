/*
 * Tests of the shop's boosts, the instant cash item, the daily bonus free boost and a gem pack
 * purchase, driven by GameHarness taps and Standin.Engine game time. StartWithIdleCashAndGems
 * builds a player who earns idle cash and holds an exact number of gems. CoinChanges listens to
 * the static coin change event for one run and pairs each coin delta with the first van's load, so
 * the tests can tell van deliveries from other payouts. Every test starts or restarts the game
 * first and reads state through the shared cPlayer singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Read on each use, so it returns whatever cPlayer instance the singleton holds at that
        /// moment.
        /// </summary>
        private static cPlayer Player { get { return Singleton<cPlayer>.Instance; } }

        private static void StartWithIdleCashAndGems(int gems)
        {
            // Four farms and the three managers give the game an idle income; the assert at the
            // end checks that precondition.
            GameHarness.StartAfterTutorial();
            ManagerTests.BuyFarms(4);
            ManagerTests.HireAndAssign("FarmPatch1/managerButton");
            ManagerTests.HireAndAssign("tractorManagerButton");
            ManagerTests.HireAndAssign("miniVanManagerButton");
            // Adds the difference so the balance lands on gems: holding 50 with gems 270 adds 220.
            Player.AddSuperCash(gems - (int)Player.SuperCash);
            Assert.True(Player.GetIdleCash() > 0);
        }

        /// <summary>Runs game time; each coin change as { change, the van's load at that moment }.</summary>
        private static List<double[]> CoinChanges(float seconds, Action action = null)
        {
            List<double[]> changes = new List<double[]>();
            double last = GameHarness.Coins;
            // A nonzero load marks a delivery and a zero load marks any other payout, which is how
            // the tests filter the pairs.
            cPlayer.PlayerCoinsChange record = () =>
            {
                changes.Add(new[] { GameHarness.Coins - last, ManagerTests.Gameplay.miniVansList[0].MiniVanLoadAmount });
                last = GameHarness.Coins;
            };
            cPlayer.OnPlayerCoinsChange += record;
            // The finally block unsubscribes from the static event even when a run throws, so no
            // handler keeps recording into later tests.
            try
            {
                // The action runs after subscribing, so coin changes it causes are captured too.
                action?.Invoke();
                Standin.Engine.Run(seconds);
            }
            finally
            {
                cPlayer.OnPlayerCoinsChange -= record;
            }
            return changes;
        }

        private static string IdleCashText(double multiplier, double idleCash)
        {
            return "idleCashText \"" + Singleton<cUtils>.Instance.GetUICurrency(idleCash * multiplier) + "/s\"";
        }

        [Fact]
        public void EarningBoostsChargeGemsMultiplyDeliveriesAndIdleCashExtendAndAddUpButNotWithTooFewGems()
        {
            // 270 gems cover boosts 0, 1 and 2: boost 0 costs 30 (270 to 240) and the other two
            // use the remaining 240.
            StartWithIdleCashAndGems(270);
            double idleCash = Player.GetIdleCash();
            GameHarness.Tap("HUD/shopButton");
            GameHarness.Tap("Shop/boost0/buyButton");
            Assert.Equal(240, Player.SuperCash);
            ManagerTests.AssertShows("multiplierText \"x2\"", "PremiumBoostItem");
            GameHarness.Tap("PremiumBoostItem/okButton");
            ManagerTests.AssertShows("boostFactorText \"x2\"", "HUD");
            ManagerTests.AssertShows(IdleCashText(2, idleCash), "HUD");

            GameHarness.Tap("Shop/boost1/buyButton");
            GameHarness.Tap("PremiumBoostItem/okButton");
            // The second boost extends the running x2 one: an hour plus 14400 s, with up to 5 s
            // allowed for elapsed game time.
            Assert.InRange(Player.FindInPremiumBoostInventory(2).BoostRemainingTime, 3600 + 14400 - 5, 3600 + 14400);
            GameHarness.Tap("Shop/boost2/buyButton");
            GameHarness.Tap("PremiumBoostItem/okButton");
            Assert.Equal(0, Player.SuperCash);
            Standin.Engine.Run(1.5f);
            ManagerTests.AssertShows("boostFactorText \"x5\"", "HUD");
            ManagerTests.AssertShows("boostTimeText", "HUD");
            ManagerTests.AssertShows(IdleCashText(5, idleCash), "HUD");
            // Only changes with a loaded van count as deliveries; each must pay five times the
            // load, to 6 decimal places.
            List<double[]> deliveries = CoinChanges(60f).Where(change => change[1] > 0).ToList();
            Assert.NotEmpty(deliveries);
            Assert.All(deliveries, delivery => Assert.Equal(delivery[1] * 5, delivery[0], 6));

            // With no gems left, buying shows the Not Enough Gems dialog and leaves gems and
            // multiplier unchanged.
            GameHarness.Tap("Shop/boost0/buyButton");
            ManagerTests.AssertShows("titleText \"Not Enough Gems\"", "CommonDialog");
            Assert.Equal(0, Player.SuperCash);
            Assert.Equal(5, Player.PremiumBoostMultiplier);

            // Boosts are expired by moving their end time one second into the past, and 1.5 s of
            // game time lets the game drop them.
            foreach (mPlayerPremiumBoost boost in Player.ActivePremiumBoosts)
            {
                boost.BoostEndTime = Singleton<cUtils>.Instance.GetSystemTimeNow() - 1;
            }
            Standin.Engine.Run(1.5f);
            Assert.DoesNotContain("boostFactorText", GameHarness.Screen("HUD"));
            Assert.Equal(idleCash, Player.GetIdleCash());
            ManagerTests.AssertShows(IdleCashText(1, idleCash), "HUD");
        }

        [Fact]
        public void InstantCashPaysIdleCashTimesItsTimeOnce()
        {
            StartWithIdleCashAndGems(40);
            // One hour of idle cash, 3600 s times the per-second rate, matching the item's
            // description.
            double payout = Player.GetIdleCash() * 3600;
            GameHarness.Tap("HUD/shopButton");
            ManagerTests.AssertShows("descriptionText \"+" + Singleton<cUtils>.Instance.GetUICurrency(payout) + " (1h of idle cash)\"", "Shop/boost3");
            // The tap runs inside CoinChanges so its payout is recorded alongside any deliveries
            // in the same 10 s.
            List<double[]> changes = CoinChanges(10f, () => GameHarness.Tap("Shop/boost3/buyButton"));
            Assert.Equal(0, Player.SuperCash);
            // Summing only the changes made with an empty van separates the payout from
            // deliveries; all 40 gems are spent.
            Assert.Equal(payout, changes.Where(change => change[1] == 0).Sum(change => change[0]), 6);
            Assert.Equal(1, Player.PremiumBoostMultiplier);
        }

        [Fact]
        public void DailyBonusFreeBoostDayAppliesItsMultiplierWithoutCharging()
        {
            GameHarness.StartAfterTutorial();
            // Set before the restart so the start shows day 4, whose reward is a x2 boost.
            Singleton<cMasterPrefs>.Instance.DailyBonusClaimDay = 4;
            GameHarness.Restart();
            ManagerTests.AssertShows("rewardText \"x2 Boost\"", "DailyBonus");
            double gems = Player.SuperCash;
            GameHarness.Tap("DailyBonus/claimButton");
            Standin.Engine.Frame();
            Assert.Equal(gems, Player.SuperCash);
            Assert.Equal(2, Player.PremiumBoostMultiplier);
            // The free boost lasts one hour, less up to 5 s of elapsed time, and no gems are
            // charged.
            Assert.InRange(Player.FindInPremiumBoostInventory(2).BoostRemainingTime, 3600 - 5, 3600);
            ManagerTests.AssertShows("boostFactorText \"x2\"", "HUD");
            ManagerTests.AssertShows("multiplierText \"x2\"", "PremiumBoostItem");
        }

        [Fact]
        public void GemPackIsDeclinedUnpaidAndGrantsItsGemsOnceWhenApproved()
        {
            GameHarness.StartAfterTutorial();
            Singleton<cHUD>.Instance.CashStoreBtnClicked();
            Standin.Engine.Frame();
            double gems = Player.SuperCash;
            int purchases = Singleton<cMasterPrefs>.Instance.GemsPurchaseCount;

            GameHarness.Tap("Shop/gemPack0/buyButton");
            // Without an approval the store reports a user cancel and no gems are granted.
            Assert.True(GameHarness.Logged("PMS purchase event: iAPCancelled UserCancelled com.example.farm.gems1"));
            Assert.Equal(gems, Player.SuperCash);

            StandinStore.ApproveNextPurchase();
            GameHarness.Tap("Shop/gemPack0/buyButton");
            // Two seconds let the approved purchase finish: 100 gems, one more purchase counted
            // and nothing left pending.
            Standin.Engine.Run(2f);
            Assert.Equal(gems + 100, Player.SuperCash);
            ManagerTests.AssertShows("gemsText \"" + (gems + 100) + "\"", "Shop");
            Assert.Equal(purchases + 1, Singleton<cMasterPrefs>.Instance.GemsPurchaseCount);
            Assert.Empty(Singleton<cMasterPrefs>.Instance.PendingPurchase);

            // After a restart the gems are not granted a second time.
            GameHarness.Restart();
            Assert.Equal(gems + 100, Player.SuperCash);
            Assert.Empty(Singleton<cMasterPrefs>.Instance.PendingPurchase);
        }
    }
}
