// Stand-in for the ad network service (cAds). No network, no ads shown.
// Test seam: cAds.AdsAvailable (static, true by default, back to true on an engine reset). While
// true ShowAd reports the ad watched to its end (0) on the next frame; while false IsAdsAvaiable is
// false and ShowAd reports 1 (no ad). Records (Debug.Log): "cAds: Open", "cAds: ShowAd",
// "cAds: ad finished <result>", "cAds: Banner shown", "cAds: Banner hidden".
using System;
using System.Collections;
using UnityEngine;

public class cAds : Singleton<cAds>
{
    /// <summary>Banner height (in pixels) that ShowBannerAd reports.</summary>
    public const float kBannerSize = 150.0f;

    public static bool AdsAvailable = true;

    static cAds()
    {
        Standin.Hooks.Resetting += () => AdsAvailable = true;
    }

    public bool IsAdsAvaiable
    {
        get { return AdsAvailable; }
    }

    public void Open()
    {
        Debug.Log("cAds: Open");
    }

    public void ShowAd(Action<int> callback)
    {
        Debug.Log("cAds: ShowAd");
        StartCoroutine(FinishAd(callback, AdsAvailable ? 0 : 1));
    }

    IEnumerator FinishAd(Action<int> callback, int result)
    {
        yield return null;
        Debug.Log("cAds: ad finished " + result);
        if (callback != null)
        {
            callback(result);
        }
    }

    public void ShowBannerAd(Action<int, float> callback)
    {
        Debug.Log("cAds: Banner shown");
        if (callback != null)
        {
            callback(0, kBannerSize);
        }
    }

    public void HideBannerAd()
    {
        Debug.Log("cAds: Banner hidden");
    }
}
