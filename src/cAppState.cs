/*
 * Runs the app's lifecycle hooks. On launch it caps the frame rate at 60, keeps the screen awake
 * and reports an app-open event to the product management server. It then opens the loading screen
 * one frame later. On pause it reports a logout event and pauses the game; on resume it resumes
 * the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProductManagementSDK;

public class cAppState : Singleton<cAppState>
{
    public void Launched ()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        PMSServerController.SharedInstance().SendEvent(PMSEventName.AppOpen, string.Empty, 0, 0, string.Empty);
        // The coroutine runs on this singleton, so the loading screen opens after Launched has
        // returned.
        StartCoroutine(BeginLaunchSequence());

        // Add fps debug
        if (!kGame.kLiveBuild)
        {
            GameObject go = new GameObject("FPS");
            go.AddComponent<FPS>();
        }
    }

    IEnumerator BeginLaunchSequence()
    {
        // Yielding null defers opening the loading screen by one frame.
        yield return null;
        Singleton<cLoading>.Instance.Open();
    }

    IEnumerator GarbageCollector () {
        int frames = 0;
        int framesLimit = 30;

        while (true) {
            frames += 1;
            if (frames >= framesLimit) {
                System.GC.Collect();
                frames = 0;
            }

            yield return null;
        }
    }

    public void Resumed()
    {
        Singleton<cGame>.Instance.GameResume();
    }

    public void Paused ()
    {
        PMSServerController.SharedInstance().SendEvent(PMSEventName.logout, string.Empty, 0, 0, string.Empty);
        Singleton<cGame>.Instance.GamePaused();
    }
}
