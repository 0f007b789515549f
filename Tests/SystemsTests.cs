/*
 * Tests of audio, language text, analytics events, mouse wheel zoom, the tapped tree and the
 * feedback mail link. Each test starts a game through GameHarness and checks either the engine log
 * or a text dump of the screen. Count counts dump lines that begin with a name, which the tree
 * test uses to count spawned leaves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Audio, language, analytics, zoom, tree and the feedback mail (issue 9).</summary>
    public class SystemsTests
    {
        static int Count(string screen, string name)
        {
            // Lines are trimmed before matching, so indentation in the dump does not matter;
            // "Leaves" and "Leaves(Clone)" lines both count.
            return screen.Split('\n').Count(line => line.Trim().StartsWith(name));
        }

        [Fact]
        public void MusicAndAmbientPlayAtHalfVolumeAndEachEffectPlaysItsOwnClip()
        {
            GameHarness.StartNew();
            cGameAudio audio = Singleton<cGameAudio>.Instance;
            Assert.True(audio.musicAudioSource.isPlaying && audio.ambientAudioSource.isPlaying);
            Assert.Equal(0.5f, audio.musicAudioSource.volume);
            Assert.Equal(0.5f, audio.ambientAudioSource.volume);
            Assert.Equal("farmBackgroundMusic", audio.musicAudioSource.clip.name);

            // Each effect shows in the sfxAudio dump with its own clip, played once.
            audio.PlaySFX(kAudio.SFX.Upgrade);
            Assert.Contains("[audio upgrade once]", GameHarness.Screen("sfxAudio"));
            audio.PlaySFX(kAudio.SFX.HireManager);
            Assert.Contains("[audio hireManager once]", GameHarness.Screen("sfxAudio"));

            // The looped FarmBG effect plays on a cloned Audio object using the
            // farmBackgroundMusic clip, and stopping it shows that object stopped.
            audio.PlaySfxInLoop(kAudio.SFX.FarmBG);
            Assert.StartsWith("Audio(Clone) [audio farmBackgroundMusic playing]", GameHarness.Screen("Audio(Clone)"));
            audio.StopSfxInLoop(kAudio.SFX.FarmBG);
            Assert.StartsWith("Audio(Clone) [audio farmBackgroundMusic stopped]", GameHarness.Screen("Audio(Clone)"));
        }

        [Fact]
        public void SoundOffPlaysNoClipButStillVibratesAndMusicOffMutesBothTracks()
        {
            GameHarness.StartAfterTutorial();
            // Written before the restart so the new start reads both settings off.
            Singleton<cMasterPrefs>.Instance.IsSoundOn = false;
            Singleton<cMasterPrefs>.Instance.IsMusicOn = false;
            GameHarness.Restart();
            cGameAudio audio = Singleton<cGameAudio>.Instance;
            // Clearing the log makes Logged see only what the click produces.
            Standin.Engine.Log.Clear();

            audio.PlaySFX(kAudio.SFX.ButtonClick);

            // Vibration still happens with sound off, while no clip reaches sfxAudio.
            Assert.True(GameHarness.Logged("Vibrate 50 Light"));
            Assert.DoesNotContain("[audio", GameHarness.Screen("sfxAudio"));
            Assert.True(audio.musicAudioSource.mute && audio.ambientAudioSource.mute);
        }

        [Fact]
        public void LanguageTextFollowsTheCurrentLanguageFallsBackToTheFirstAndToTheKey()
        {
            GameHarness.StartNew();
            cLanguage language = Singleton<cLanguage>.Instance;
            // A key plus an index reads the same entry as the joined key "MissionDescription9"; an
            // unknown key comes back as itself.
            Assert.Equal("Tap a bird", language.GetText(kLanguage.kMissionDescription, 9));
            Assert.Equal("NoSuchKey", language.GetText("NoSuchKey"));

            language.SetLanguage((int)GameLanguage.DE);
            Assert.Equal("Tippe auf einen Vogel", language.GetText("MissionDescription9"));

            // Spanish has no text for this entry, so the first language's text is returned.
            language.SetLanguage((int)GameLanguage.ES);
            Assert.Equal("Tap a bird", language.GetText("MissionDescription9"));
        }

        [Fact]
        public void BuyingFarmTwoInCornReachesEveryAnalyticsRecord()
        {
            GameHarness.StartAfterTutorial();
            // Enough coins for eight upgrade taps, one per level from 2 to 9, before the unlock.
            Singleton<cPlayer>.Instance.AddCoins(1e6);
            for (int level = 2; level < 10; level++)
            {
                GameHarness.Tap("FarmPatch1/upgradeButton");
            }
            // Cleared so only the unlock's events are checked.
            Standin.Engine.Log.Clear();

            GameHarness.Tap("UnlockFarmPatch/unlockFarmPatchButton");

            // The one purchase is reported to three analytics sinks.
            Assert.True(GameHarness.Logged("GameAnalytics design event: AddFarm2Corn"));
            Assert.True(GameHarness.Logged("Adjust event: fq6i9p"));
            Assert.True(GameHarness.Logged("PMS event: ButtonClickedAddFarm Currency - Coins, Farm - Corn-2"));
        }

        [Fact]
        public void MouseWheelZoomsTheGameplayViewWithinItsBounds()
        {
            GameHarness.StartNew();
            PinchableScrollRect scroll = Object.FindObjectOfType<PinchableScrollRect>();
            float start = scroll.content.localScale.x;

            // A negative wheel zooms out; two seconds let the zoom settle.
            Standin.Engine.SetMouseWheel(-0.4f);
            Standin.Engine.Run(2f);
            Assert.True(scroll.content.localScale.x < start);

            // Five full wheel steps out reach the lower bound, where both CurrentZoom and the
            // content scale stop at 0.5.
            for (int i = 0; i < 5; i++)
            {
                Standin.Engine.SetMouseWheel(-1f);
                Standin.Engine.Run(0.1f);
            }
            Standin.Engine.Run(3f);
            Assert.Equal(0.5f, scroll.CurrentZoom);
            Assert.Equal(0.5f, scroll.content.localScale.x);

            // Five steps back in bring CurrentZoom to 1.
            for (int i = 0; i < 5; i++)
            {
                Standin.Engine.SetMouseWheel(1f);
                Standin.Engine.Run(0.1f);
            }
            Assert.Equal(1f, scroll.CurrentZoom);
        }

        [Fact]
        public void TappingATreePunchesAndDropsLeavesAndIgnoresTapsDuringThePunch()
        {
            GameHarness.StartNew();

            // Two taps in quick succession: the second lands during the punch and spawns no
            // leaves.
            GameHarness.Tap("tree");
            Standin.Engine.Tap("tree");
            Assert.Equal(1, Count(GameHarness.Screen(), "Leaves"));
            Assert.Contains("[audio treeClick once]", GameHarness.Screen("sfxAudio"));

            // After half a second the punch is over and a tap spawns a second set of leaves.
            Standin.Engine.Run(0.5f);
            GameHarness.Tap("tree");
            Assert.Equal(2, Count(GameHarness.Screen(), "Leaves"));
        }

        [Fact]
        public void FeedbackMailCarriesVersionDeviceAndNotConnected()
        {
            GameHarness.StartNew();

            Singleton<cUtils>.Instance.OpenFeedbackEmail();

            // The last URL opened; in it %40, %20 and %3A are the escaped at sign, space and
            // colon.
            string url = Standin.Engine.Log.Last(line => line.StartsWith("OpenURL: "));
            Assert.StartsWith("OpenURL: mailto:support%40idlefarm.example?subject=Farm%20Support", url);
            Assert.Contains("Version%3A%20" + Application.version, url);
            Assert.Contains(WWW.EscapeURL(SystemInfo.deviceModel), url);
            Assert.Contains("Not%20Connected", url);
        }
    }
}
