/*
 * Checks the first boot of a new save and the loading screen. A fresh start should end in Corn on
 * the Crops continent with 10 coins, farm 1's unlock price and the first tutorial dialog on
 * screen. The loading screen's tractor should move, and its logo should appear only after a delay.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void NewSaveIsWipedOnceThenGameplayOpensInCornWithTheFirstTutorialStep()
        {
            GameHarness.StartNew();

            // Exactly two AppOpen events are expected from the first start of a new save.
            Assert.Equal(2, Standin.Engine.Log.Count(line => line == "PMS event: AppOpen"));
            Assert.Null(GameObject.Find("Loading"));
            Assert.Equal(ContinentID.Crops, Singleton<cPlayer>.Instance.CurrentSelectedContinentID);
            Assert.Equal(RegionID.Corn, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);
            Assert.Equal(10, GameHarness.Coins);
            string screen = GameHarness.Screen();
            Assert.Contains("totalCashText \"10\"", screen);
            Assert.Contains("costText \"" + Singleton<cUtils>.Instance.GetUICurrency(Singleton<cFarm>.Instance.GetFarmUnlockCost(1)) + "\"", screen);
            Assert.Contains("TutorialDialog", screen);
        }

        [Fact]
        public void LoadingAnimatesTheTractorAndShowsTheLogoAfterItsDelay()
        {
            Standin.Engine.RegisterScene(kGame.kSceneName, Player.Program.BuildScene);
            Standin.Engine.Boot();
            // At 0.5 s the logo is still absent; after 1.5 s more it is shown and the tractor has
            // moved.
            Standin.Engine.Run(0.5f);
            Transform tractor = GameObject.Find("Loading/tractor").transform;
            float start = tractor.localPosition.y;
            Assert.True(GameObject.Find("Loading/logo") == null);
            Standin.Engine.Run(1.5f);
            Assert.NotEqual(start, tractor.localPosition.y);
            Assert.True(GameObject.Find("Loading/logo") != null);
        }
    }
}
