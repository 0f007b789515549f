/*
 * Follows the player from reaching Tomato's unlock price to unlocking Tomato on the map and
 * playing it, switching back to Corn with its saved farms, and being refused an unlock with too
 * few coins. The shared helper tops coins up to exactly the cost, which brings up a tutorial
 * dialog, and closing that dialog leads to the new-region tutorial that the tests open the map
 * from.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MapTests
    {
        private static cPlayer Player => Singleton<cPlayer>.Instance;
        /// <summary>
        /// Read from the player on every access rather than stored.
        /// </summary>
        private static double TomatoCost => Player.GetRegionUnlockCost(ContinentID.Crops, RegionID.Tomatto);

        /// <summary>Coins up to Tomato's cost bring tutorial step 8; closing it opens the new-region tutorial.</summary>
        private static void ReachTomatoCost()
        {
            GameHarness.StartAfterTutorial();
            // Adds exactly the shortfall, so coins end equal to the cost.
            Player.AddCoins(TomatoCost - GameHarness.Coins);
            Assert.Contains("You have enough coins to grow a new crop!", GameHarness.Screen("TutorialDialog"));
            GameHarness.Tap("TutorialDialog/closeButton");
        }

        [Fact]
        public void ReachingTomatosCostLeadsThroughTheMapToUnlockingTomatoAndPlayingIt()
        {
            ReachTomatoCost();
            Singleton<cMasterPrefs>.Instance.CurrentMissionID = 17;
            Assert.Contains("titleText \"New Crop: Tomato\"", GameHarness.Screen("NewRegionTutorial"));
            GameHarness.Tap("NewRegionTutorial/mapButton");
            Assert.Contains("[button]", GameHarness.Screen("Map/Tomatto/unlockButton"));

            GameHarness.Tap("Map/Tomatto/unlockButton");

            Standin.Engine.Run(5f);
            // Coins equaled the price, so the unlock leaves 0.
            Assert.Equal(0, GameHarness.Coins);
            Assert.True(Player.CheckRegionUnlocked(ContinentID.Crops, RegionID.Tomatto));
            Assert.True(GameHarness.Logged("GameAnalytics design event: CropUnlocked"));
            Assert.Equal(RegionID.Tomatto, Player.CurrentSelectedRegionID);
            // Tomato, now the selected region, starts with no farms of its own.
            Assert.Empty(Player.GetPlayerFarms());
            Assert.Contains("progressText \"1/1\"", GameHarness.Screen("missionBar"));
            Player.AddCoins(Singleton<cFarm>.Instance.GetFarmUnlockCost(1));
            GameHarness.Tap("UnlockFarmPatch/unlockFarmPatchButton");
            GameHarness.Tap("FarmPatch1/Farmer1");
            Standin.Engine.Run(20f);
            GameHarness.Tap("Tractor");
            Standin.Engine.Run(30f);
            string screen = GameHarness.Screen("world");
            Assert.Contains("MiniVan1", screen);
            // Corn's first farm still reports level 2 while Tomato is being played.
            Assert.Equal(2, Player.GetPlayerFarms(ContinentID.Crops, RegionID.Corn)[0].Level);
        }

        [Fact]
        public void MapFromTheHudReopensCornWithItsSavedFarms()
        {
            ReachTomatoCost();
            GameHarness.Tap("NewRegionTutorial/mapButton");
            GameHarness.Tap("Map/Tomatto/unlockButton");
            Standin.Engine.Run(5f);

            GameHarness.Tap("HUD/mapButton");
            Assert.Contains("stateText \"Playing\"", GameHarness.Screen("Map/Tomatto"));
            GameHarness.Tap("Map/Corn/selectButton");
            Standin.Engine.Run(5f);

            Assert.Equal(RegionID.Corn, Player.CurrentSelectedRegionID);
            Assert.Single(Player.GetPlayerFarms());
            Assert.Contains("levelText \"Lvl 2\"", GameHarness.Screen("FarmPatch1"));
        }

        [Fact]
        public void LockedCropShowsItsPriceAndTooFewCoinsChargeNothing()
        {
            ReachTomatoCost();
            // The upgrade spends coins so they fall below the price; the total is captured
            // afterwards, so the failed unlock can be shown to charge nothing.
            GameHarness.Tap("FarmPatch1/upgradeButton");
            double coins = GameHarness.Coins;
            GameHarness.Tap("NewRegionTutorial/mapButton");
            Assert.Contains("priceText \"250M\"", GameHarness.Screen("Map/Tomatto"));

            GameHarness.Tap("Map/Tomatto/unlockButton");

            Assert.Contains("\"Not Enough Coins!\"", GameHarness.Screen("Floater"));
            Assert.Equal(coins, GameHarness.Coins);
            Assert.False(Player.CheckRegionUnlocked(ContinentID.Crops, RegionID.Tomatto));
            GameHarness.Tap("Map/closeButton");
            Assert.Null(GameObject.Find("Map"));
            // Closing the map returns the game to the GamePlay state.
            Assert.Equal(GameState.GamePlay, Singleton<cGame>.Instance.CurrentGameState);
        }
    }
}
