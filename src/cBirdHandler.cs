/*
 * Spawns birds at random intervals while open. Open starts a coroutine that first waits until the
 * player owns more than one farm. It then loops until Close stops it, each pass waiting a random
 * time between the master prefs' minimum and maximum. A bird spawns only if an ad is available at
 * that moment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class cBirdHandler : Singleton<cBirdHandler>
{
    private Coroutine spawnRoutine;

    public void Open ()
    {
        spawnRoutine = StartCoroutine(StartSpawningBird());
    }

    public void Close ()
    {
        // Calling Close before Open, or calling it twice, does nothing because the handle is
        // cleared after stopping.
        if (spawnRoutine != null)
        {
            StopCoroutine(spawnRoutine);
            spawnRoutine = null;
        }
    }

    public IEnumerator StartSpawningBird()
    {
        yield return new WaitUntil(() => Singleton<cPlayer>.Instance.GetPlayerFarms().Count > 1);

        while (true)
        {
            // The float Range includes both ends. For example, a minimum of 20 and a maximum of 40
            // gives any wait from 20 to 40 seconds.
            float waitTime = UnityEngine.Random.Range(Singleton<cMasterPrefs>.Instance.GetBirdMinSpawnTime(), Singleton<cMasterPrefs>.Instance.GetBirdMaxSpawnTime());
            yield return new WaitForSeconds(waitTime);

            if (Singleton<cAds>.Instance.IsAdsAvaiable)
                Singleton<cGameplay>.Instance.SpawnBird();
        }
    }
}
