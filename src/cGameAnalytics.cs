/*
 * Wraps the GameAnalytics SDK. Open initializes it with keys from HCConstants, and the Send
 * methods forward design and resource events. Each event is dropped when
 * HCConstants.enableGameAnalytics is false. The overloads funnel into one another: the hierarchy
 * overload joins its parts into one design event name, and the sink and source helpers fix the
 * flow type. The Gems variants also fix the currency. Bridge unlock events take their delta-time
 * text from the cAnalytics singleton.
 */
using UnityEngine;
using DanielLochner.Assets.SimpleSideMenu;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using GameAnalyticsSDK;
using alvezo.hypercausalplugin;

public class cGameAnalytics : Singleton<cGameAnalytics>
{
    public void Open ()
    {
        GameAnalytics.InitializeWithKeys(HCConstants.GAGameKey, HCConstants.GASecretKey);
    }

    public void Close ()
    {
    }

    public void SendDesignEvent(string eventName)
    {
        if (HCConstants.enableGameAnalytics)
            GameAnalytics.NewDesignEvent(eventName);
    }

    public void SendDesignEvent(params string[] eventHierarchy) 
    {
        if (HCConstants.enableGameAnalytics)
        {
            // For example, ("Bridge3", "UpgradeTime", "12") becomes "Bridge3:UpgradeTime:12". The
            // flag is checked again inside the single-name overload.
            string eventName = string.Join(":", eventHierarchy);
            SendDesignEvent(eventName);
        }
    }

    public void SendDesignEvent (string eventName, float value)
    {
        if (HCConstants.enableGameAnalytics)
            GameAnalytics.NewDesignEvent(eventName, value);
    }

    public void SendResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
    {
        if (HCConstants.enableGameAnalytics)
            GameAnalytics.NewResourceEvent(flowType, currency, amount, itemType, itemId);
    }

    public void SendResourceSinkEvent(string currency, float amount, string itemType, string itemId) 
    {
        SendResourceEvent(GAResourceFlowType.Sink, currency, amount, itemType, itemId);
    }

    /// <summary>
    /// Game Analytics usage of Gems currency in game (purchases made with currency)
    /// </summary>
    public void SendGemsResourceSinkEvent(float amount, string itemType, string itemId)
    {
        SendResourceSinkEvent("Gems", amount, itemType, itemId);
    }
    
    public void SendResourceSourceEvent(string currency, float amount, string itemType, string itemId) 
    {
        SendResourceEvent(GAResourceFlowType.Source, currency, amount, itemType, itemId);
    }

    /// <summary>
    /// Game Analytics acquisition of Gems currency in game (purchases received with currency)
    /// </summary>
    public void SendGemsResourceSourceEvent(float amount, string itemType, string itemId)
    {
        SendResourceSourceEvent("Gems", amount, itemType, itemId);
    }

    public void SendBridgeUnlockDeltaTimeEvent(int number)
    {
        string deltaTime = GetBridgeUnlockDeltaTimeString();
        // Three string arguments resolve to the params overload, so the event name is
        // Bridge{number}:UpgradeTime:{delta}. The delta time is carried as the last name part, not
        // as a numeric value.
        SendDesignEvent("Bridge" + number, "UpgradeTime", deltaTime);
    }

    public string GetBridgeUnlockDeltaTimeString ()
    {
        return Singleton<cAnalytics>.Instance.GetBridgeUnlockDeltaTimeString();
    }
}
