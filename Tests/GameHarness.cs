using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Boots the game's scene as the start program does, on a save folder of the test's own.
    /// </summary>
    public static class GameHarness
    {
        public static string SaveFolder { get; private set; }

        /// <summary>A new, empty save; boots and runs past loading (the tutorial's first dialog).</summary>
        public static void StartNew()
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "farm-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PLAYER_DATA", SaveFolder);
            Restart();
        }

        /// <summary>Starts the game again on the same save, as a second launch.</summary>
        public static void Restart()
        {
            Standin.Engine.RegisterScene(kGame.kSceneName, Player.Program.BuildScene);
            Standin.Engine.Boot();
            Standin.Engine.Run(5f);
        }

        /// <summary>Boots a new save and plays the tutorial to its end: farm 1 bought, harvested, carried, delivered and upgraded once.</summary>
        public static void StartAfterTutorial()
        {
            StartNew();
            Tap("TutorialDialog/closeButton");
            Tap("UnlockFarmPatch/unlockFarmPatchButton");
            Tap("FarmPatch1/Farmer1");
            Standin.Engine.Run(20f);
            Tap("Tractor");
            Standin.Engine.Run(30f);
            Tap("MiniVan1/miniVanButton");
            Standin.Engine.Run(30f);
            Tap("FarmPatch1/upgradeButton");
            Standin.Engine.Run(1f);
            Tap("TutorialDialog/closeButton");
            Assert.True(Singleton<cMasterPrefs>.Instance.IsTutorialComplete, Standin.Engine.Dump());
        }

        public static void Tap(string path)
        {
            Assert.True(Standin.Engine.Tap(path), "could not tap " + path + "\n" + Standin.Engine.Dump());
            Standin.Engine.Frame();
        }

        public static string Screen(string path = null)
        {
            return Standin.Engine.Dump(path);
        }

        public static bool Logged(string text)
        {
            return Standin.Engine.Log.Any(line => line.Contains(text));
        }

        public static double Coins
        {
            get { return Singleton<cPlayer>.Instance.GetTotalCoins(); }
        }
    }
}
