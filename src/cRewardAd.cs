using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gift: while ads are available a gift appears every 90 to 150 s (the gift spawn times in
/// cMasterPrefs). Tapping it shows an ad; watching it to the end pays a cash reward.
/// </summary>
public class cRewardAd : Singleton<cRewardAd>
{
    #region Private Fields
    private Coroutine spawnRoutine;
    private vRewardAd _giftView;
    #endregion

    #region Public Methods
    public void Open()
    {
        Close();
        spawnRoutine = StartCoroutine(StartSpawningGift());
    }

    public void Close()
    {
        if (spawnRoutine != null)
        {
            StopCoroutine(spawnRoutine);
            spawnRoutine = null;
        }
        RemoveGift();
    }

    /// <summary>
    /// Only one gift at a time: a timer that fires while a gift is still waiting, or while ads
    /// are unavailable, skips that gift.
    /// </summary>
    public IEnumerator StartSpawningGift()
    {
        while (true)
        {
            float waitTime = Random.Range(Singleton<cMasterPrefs>.Instance.GetGiftMinSpawnTime(), Singleton<cMasterPrefs>.Instance.GetGiftMaxSpawnTime());
            yield return new WaitForSeconds(waitTime);

            if (Singleton<cAds>.Instance.IsAdsAvaiable && _giftView == null)
            {
                _giftView = new vRewardAd();
                _giftView.Open();
            }
        }
    }

    public void GiftClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Singleton<cCommonDialog>.Instance.ShowCommonDialog("No Internet!", "Please connect to internet.", null, "OK", null);
        }
        else if (!Singleton<cAds>.Instance.IsAdsAvaiable)
        {
            Singleton<cCommonDialog>.Instance.ShowCommonDialog("No Ads Available!", "Ads are not available. Please Try Again.", null, "OK", null);
        }
        else
        {
            Singleton<cAds>.Instance.ShowAd(OnVideoAdComplete);
            Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.GiftAdPlacement);
            Singleton<cAnalytics>.Instance.SendEvent("AdPlacement", "Gift");
            Singleton<cGameAnalytics>.Instance.SendDesignEvent("AdPlacement", "Gift");
        }
    }

    /// <summary>
    /// 0 means the ad was watched to the end.
    /// </summary>
    public void OnVideoAdComplete(int adComplete)
    {
        if (adComplete == 0)
        {
            RemoveGift();
            Singleton<cVideoAds>.Instance.GetCashReward().GiveReward();
        }
        else
        {
            Debug.Log("User Cancel or Press Ads skip");
        }
    }
    #endregion

    #region Private Methods
    private void RemoveGift()
    {
        if (_giftView != null)
        {
            _giftView.Close();
            _giftView = null;
        }
    }
    #endregion
}

public class vRewardAd
{
    private GameObject giftObject;

    /// <summary>
    /// The gift object itself is the button, so it is tapped by its name "Gift". It is persistent:
    /// clearing the dialogs leaves it waiting.
    /// </summary>
    public void Open()
    {
        giftObject = Singleton<cViewStack>.Instance.CreateView("Gift", GameState.GamePlay, null, ViewScreenType.Dialog, Layer.Middle, true);
        giftObject.GetComponent<Button>().onClick.AddListener(Singleton<cRewardAd>.Instance.GiftClicked);
    }

    public void Close()
    {
        if (giftObject != null)
        {
            Object.Destroy(giftObject);
        }
        giftObject = null;
    }
}
