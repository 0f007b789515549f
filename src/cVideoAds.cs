using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rewarded videos offered by the birds (and the reward rolled for the gift), configured by the
/// economy's mVideoAdsConfigs and mVideoAdsReward rows: a roll between the common and the epic
/// rewards (seconds of idle income, paid as TimeBasedCash), each quantity rolled by its
/// probability; at most maxPerSession videos a session and maxPerFarm for each farm count.
/// </summary>
public class cVideoAds : Singleton<cVideoAds>
{
    #region Private Fields
    private mVideoAdsConfigs _videoAdsConfigs;
    private List<mVideoAdsReward> _commonRewards;
    private List<mVideoAdsReward> _epicRewards;

    private int _sessionVideosCount;
    private int _farmVideosCount;
    private int _farmsCount;

    private vVideoAds _videoAdView;
    private ICurrencyReward _reward;
    #endregion

    #region Properties
    public bool CanShowVideo
    {
        get
        {
            return _sessionVideosCount < _videoAdsConfigs.maxPerSession && _farmVideosCount < _videoAdsConfigs.maxPerFarm;
        }
    }
    #endregion

    #region Public Methods
    public void Open()
    {
        _videoAdsConfigs = Singleton<cEconomyReader>.Instance.VideoAdsConfigsList[0];
        _commonRewards = Singleton<cEconomyReader>.Instance.VideoAdsCommonRewardsList;
        _epicRewards = Singleton<cEconomyReader>.Instance.VideoAdsEpicRewardsList;

        _sessionVideosCount = 0;
        UpdateFarmsCount();
    }

    public void Close()
    {
        if (_videoAdView == null)
        {
            return;
        }

        vVideoAds videoAdView = _videoAdView;
        _videoAdView = null;
        videoAdView.Close();
    }

    /// <summary>
    /// A new farm starts a new count of videos for that farm count.
    /// </summary>
    public void UpdateFarmsCount()
    {
        int farmsCount = Singleton<cPlayer>.Instance.GetPlayerFarms().Count;
        if (farmsCount != _farmsCount)
        {
            _farmsCount = farmsCount;
            _farmVideosCount = 0;
        }
    }

    /// <summary>
    /// Offers a video for a reward rolled now, so the view shows what watching pays.
    /// </summary>
    public void ShowVideoAdView(VideoRewardType videoRewardType)
    {
        if (_videoAdView != null)
        {
            return;
        }

        if (!CanShowVideo)
        {
            Singleton<cCommonDialog>.Instance.ShowFloater("No more rewards for now!");
            return;
        }

        string rewardString;
        _reward = RollReward(out rewardString);

        _videoAdView = new vVideoAds();
        _videoAdView.Open(rewardString);
    }

    public void WatchButtonClicked()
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
            Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.BirdAdPlacement);
            Singleton<cAnalytics>.Instance.SendEvent("AdPlacement", "Bird");
            Singleton<cGameAnalytics>.Instance.SendDesignEvent("AdPlacement", "Bird");
        }
    }

    /// <summary>
    /// 0 means the ad was watched to the end.
    /// </summary>
    public void OnVideoAdComplete(int adComplete)
    {
        if (adComplete == 0)
        {
            _sessionVideosCount++;
            _farmVideosCount++;
            Close();
            _reward.GiveReward();
        }
        else
        {
            Debug.Log("User Cancel or Press Ads skip");
        }
    }

    /// <summary>
    /// A cash reward over idle time, its quantity rolled from the common rewards (the gift's
    /// reward).
    /// </summary>
    public TimeBasedCash GetCashReward()
    {
        TimeBasedCash cashReward = new TimeBasedCash();
        cashReward.Quantity = RollQuantity(_commonRewards);
        return cashReward;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Common against epic by their percentages (e.g. 80 and 20); both pay seconds of idle income.
    /// </summary>
    private ICurrencyReward RollReward(out string rewardString)
    {
        float roll = Random.Range(0f, _videoAdsConfigs.commonRewardPercentage + _videoAdsConfigs.epicRewardPercentage);
        TimeBasedCash cashReward = new TimeBasedCash();
        cashReward.Quantity = RollQuantity(roll < _videoAdsConfigs.commonRewardPercentage ? _commonRewards : _epicRewards);
        rewardString = Singleton<cUtils>.Instance.GetUICurrency(cashReward.FinalCashReward) + " Coins";
        return cashReward;
    }

    /// <summary>
    /// Picks a row with a chance proportional to its probability.
    /// </summary>
    private float RollQuantity(List<mVideoAdsReward> rewards)
    {
        float totalProbability = 0;
        foreach (mVideoAdsReward reward in rewards)
        {
            totalProbability += reward.Probability;
        }

        float roll = Random.Range(0f, totalProbability);
        foreach (mVideoAdsReward reward in rewards)
        {
            if (roll < reward.Probability)
            {
                return reward.RewardQuantity;
            }
            roll -= reward.Probability;
        }
        return rewards[rewards.Count - 1].RewardQuantity;
    }
    #endregion
}

public class vVideoAds
{
    private rVideoAds viewRefs;

    public void Open(string rewardString)
    {
        GameObject viewObject = Singleton<cViewStack>.Instance.CreateView("VideoAd", GameState.GamePlay, Singleton<cVideoAds>.Instance.Close, ViewScreenType.Dialog, Layer.Top, false);
        viewRefs = viewObject.GetComponent<rVideoAds>();

        viewRefs.titleText.text = "Free Reward!";
        viewRefs.rewardText.text = rewardString;
        viewRefs.messageText.text = "Watch a video to get " + rewardString + ".";

        viewRefs.watchButton.onClick.AddListener(Singleton<cVideoAds>.Instance.WatchButtonClicked);
        viewRefs.closeButton.onClick.AddListener(Singleton<cVideoAds>.Instance.Close);
    }

    public void Close()
    {
        if (viewRefs == null)
        {
            return;
        }

        Object.Destroy(viewRefs.gameObject);
        viewRefs = null;
    }
}
