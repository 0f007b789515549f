/*
 * Maps game events onto Adjust SDK event tokens and reports them. SendEvent(AdjustEventType) picks
 * the token for an enum value in a switch and hands it to SendEvent(string). That overload wraps
 * the token in an AdjustEvent and passes it to Adjust.trackEvent. The class keeps no state, and
 * Open and Close have empty bodies, so no setup is needed before sending.
 */
using UnityEngine;
using com.adjust.sdk;

// AdjustEventToken => 
// App Open                  - 2eojlu
// Farm Added                - fq6i9p
// SpinwheelAdPlacement      - wy4l96
// CropUnlocked              - 9lpaoo
// BoostUsed                 - fve19g
// AdViewed                  - hu8egv
// HireManager               - 3lvosn
// TutorialComplete          - prb754
// BannerAdImpression        - x3pzlq
// InterstitialAdImpression  - s3p28b
// RewardedAdImpression      - pq7vax
// BirdAdPlacement           - yksixg
// BoostAdPlacement          - x25x6h
// GiftAdPlacement           - j7kapz
// OfflineAdPlacement        - gjocdj

public enum AdjustEventType
{
    AppOpen,
    FarmAdded,
    SpinwheelAdPlacement,
    CropUnlocked,
    BoostUsed,
    AdViewed,
    HireManager,
    TutorialComplete,
    BannerAdImpression,
    InterstitialAdImpression,
    RewardedAdImpression,
    BirdAdPlacement,
    BoostAdPlacement,
    GiftAdPlacement,
    OfflineAdPlacement,
    /// <summary>
    /// These last five values have no case in SendEvent's switch, so sending them reports nothing.
    /// </summary>
    LevelUpches,
    SessionDuration1Hr,
    SessionDuration3Hr,
    SessionDuration2Hr,
    SessionN2
}

/// <summary>
/// Reached through cAdjust.Instance; cBoost, for example, sends the spin-wheel placement event
/// through it each time a spin starts.
/// </summary>
public class cAdjust : Singleton<cAdjust> 
{

    public void Open()
    {

    }

    public void Close()
    {

    }

    /// <summary>
    /// Each value from AppOpen to OfflineAdPlacement has its own token; every other value falls to
    /// the default branch.
    /// </summary>
    public void SendEvent(AdjustEventType type)
    {
        // An empty token means "no mapping"; the default branch leaves it empty, and the check
        // below then skips the SDK call.
        string eventToken = string.Empty;
        switch (type)
        {
            case AdjustEventType.AppOpen:
                eventToken = "2eojlu";
                break;
            case AdjustEventType.FarmAdded:
                eventToken = "fq6i9p";
                break;
            case AdjustEventType.SpinwheelAdPlacement:
                eventToken = "wy4l96";
                break;
            case AdjustEventType.CropUnlocked:
                eventToken = "9lpaoo";
                break;
            case AdjustEventType.BoostUsed:
                eventToken = "fve19g";
                break;
            case AdjustEventType.AdViewed:
                eventToken = "hu8egv";
                break;
            case AdjustEventType.HireManager:
                eventToken = "3lvosn";
                break;
            case AdjustEventType.TutorialComplete:
                eventToken = "prb754";
                break;
            case AdjustEventType.BannerAdImpression:
                eventToken = "x3pzlq";
                break;
            case AdjustEventType.InterstitialAdImpression:
                eventToken = "s3p28b";
                break;
            case AdjustEventType.RewardedAdImpression:
                eventToken = "pq7vax";
                break;
            case AdjustEventType.BirdAdPlacement:
                eventToken = "yksixg";
                break;
            case AdjustEventType.BoostAdPlacement:
                eventToken = "x25x6h";
                break;
            case AdjustEventType.GiftAdPlacement:
                eventToken = "j7kapz";
                break;
            case AdjustEventType.OfflineAdPlacement:
                eventToken = "gjocdj";
                break;
            default:
                break;
        }

        // Empty tokens are filtered here, so the SDK is never asked to track an event for an
        // unmapped value.
        if (!string.IsNullOrEmpty(eventToken))
        {
            SendEvent(eventToken);
        }
    }

    /// <summary>
    /// Takes any token as given, with no check of its own; only the enum overload above filters out
    /// empty tokens.
    /// </summary>
    public void SendEvent(string token)
    {
        AdjustEvent adjustEvent = new AdjustEvent(token);
        Adjust.trackEvent(adjustEvent);
    }
}
