/*
 * Sends Unity Analytics custom events and tracks play time toward a bridge unlock. An event sent
 * by name alone, or by name and value, carries the player's gem and coin purchase counts from
 * cMasterPrefs. Seconds of play build up in cMasterPrefs.BridgeUnlockDeltaTime: GameResumed or
 * ResetBridgeUnlockDeltaTime marks a start, and GamePaused adds the time since that mark.
 * SendBridgeUnlockDeltaTimeEvent then reports the total as a coarse bucket.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class cAnalytics : Singleton<cAnalytics>
{
    public void Open()
    {

    }
    public void Close()
    {

    }

    /// <summary>
    /// Time.time in whole seconds at the last resume or reset; UpdateBridgeUnlockDeltaTime measures
    /// from it.
    /// </summary>
    private int bridgeUnlockResumeTime;

    public void GamePaused()
    {
        UpdateBridgeUnlockDeltaTime();
    }

    public void GameResumed()
    {
        bridgeUnlockResumeTime = (int)Time.time;
    }

    public void SendEvent(string eventName)
    {
        SendEvent(eventName, GetUserData());
    }


    public void SendEvent(string eventName, string value)
    {
        Dictionary<string, object> data = GetUserData();
        data["values"] = value;
        Analytics.CustomEvent(eventName, data);
    }


    /// <summary>
    /// Sends the dictionary exactly as given, without the purchase counts.
    /// </summary>
    public void SendEvent(string eventName, Dictionary<string, object> data)
    {

        Analytics.CustomEvent(eventName, data);
    }

    private Dictionary<string, object> GetUserData()
    {
        // A new dictionary on every call, so adding "values" to one event changes no other.
        return new Dictionary<string, object>
        {
            { "GemsPurchaseCount", Singleton<cMasterPrefs>.Instance.GemsPurchaseCount },
            { "CoinsPurchaseCount", Singleton<cMasterPrefs>.Instance.CoinsPurchaseCount }
        };
    }

    public void SendBridgeUnlockDeltaTimeEvent(int number)
    {
        SendEvent("Bridge" + number + "_Upgrade_Time", GetBridgeUnlockDeltaTimeString());
    }

    public string GetBridgeUnlockDeltaTimeString()
    {
        float timeInMins = Singleton<cMasterPrefs>.Instance.BridgeUnlockDeltaTime * kUtils.kSecondsToMinutesConvertor;

        string timeinStr = string.Empty;

        // The buckets work as upper bounds: 45 minutes gives "60 mins", and anything under 10
        // gives "10 mins".
        if (timeInMins < 10)
            timeinStr = "10 mins";
        else if (timeInMins <= 30)
            timeinStr = "30 mins";
        else if (timeInMins <= 60)
            timeinStr = "60 mins";
        else if (timeInMins <= 120)
            timeinStr = "2 hours";
        else if (timeInMins <= 240)
            timeinStr = "4 hours";
        else if (timeInMins <= 480)
            timeinStr = "8 hours";
        else
            timeinStr = "8+ hours";

        return timeinStr;
    }

    public void UpdateBridgeUnlockDeltaTime()
    {
        // Example: stored 100, resumed at 20, paused at 80 gives 100 + 80 − 20 = 160. Two calls
        // with no resume in between add the same span twice.
        int deltaTime = Singleton<cMasterPrefs>.Instance.BridgeUnlockDeltaTime;
        deltaTime += (int)Time.time;
        deltaTime -= bridgeUnlockResumeTime;
        Singleton<cMasterPrefs>.Instance.BridgeUnlockDeltaTime = deltaTime;
    }
    public void ResetBridgeUnlockDeltaTime()
    {
        Singleton<cMasterPrefs>.Instance.BridgeUnlockDeltaTime = 0;
        bridgeUnlockResumeTime = (int)Time.time;
    }
}
