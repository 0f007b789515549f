/*
 * Decides whether a daily bonus is due and shows it, then pays it out on claim. Open picks the
 * reward for the stored day and builds its ICurrencyReward at once, keeping it until the claim.
 * ClaimButtonClicked advances the stored day and due time first, sends the claim to two analytics
 * services, closes the dialog and only then pays. vDailyBonus owns the dialog's prefab and wires
 * its claim button back to the controller.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily bonus: on a start when one is due, the dialog shows the current day and its reward
/// (the economy's DailyBonusRewardsList, 7 days, then day 1 again). Claiming pays it and makes the
/// next day due a day later. DailyBonusClaimTime is when the next bonus is due; never claimed
/// (int.MaxValue) means due now.
/// </summary>
public class cDailyBonus : Singleton<cDailyBonus>
{
    #region Private Fields
    /// <summary>
    /// One day in seconds.
    /// </summary>
    private const int kDailyBonusInterval = 86400;

    private vDailyBonus _dailyBonusView;
    /// <summary>
    /// Built by Open and paid by ClaimButtonClicked, so a claim needs an Open first.
    /// </summary>
    private ICurrencyReward _reward;
    #endregion

    #region Properties
    public bool IsDailyBonusDue
    {
        get
        {
            int claimTime = Singleton<cMasterPrefs>.Instance.DailyBonusClaimTime;
            // A remaining time of zero or less means the due time has been reached.
            return claimTime == int.MaxValue || Singleton<cUtils>.Instance.GetRemainingTime(claimTime) <= 0;
        }
    }
    #endregion

    #region Public Methods
    public void CheckForDailyBonus()
    {
        if (IsDailyBonusDue)
        {
            Open();
        }
    }

    public void Open()
    {
        // Any open dialog is closed first, so only one is shown.
        Close();

        List<mDailyBonusReward> rewardsList = Singleton<cEconomyReader>.Instance.DailyBonusRewardsList;
        int day = Singleton<cMasterPrefs>.Instance.DailyBonusClaimDay;
        // Days start at 1: with 7 rewards day 4 reads index 3, and day 8 would read index 0 again.
        mDailyBonusReward dailyBonusReward = rewardsList[(day - 1) % rewardsList.Count];

        string rewardString;
        _reward = GetReward(dailyBonusReward, out rewardString);

        _dailyBonusView = new vDailyBonus();
        _dailyBonusView.Open(day, rewardString);
    }

    public void Close()
    {
        if (_dailyBonusView == null)
        {
            return;
        }

        // Clearing the field before closing the view makes any nested call to Close return at
        // once.
        vDailyBonus dailyBonusView = _dailyBonusView;
        _dailyBonusView = null;
        dailyBonusView.Close();
    }

    /// <summary>
    /// After the last day the days start again at 1.
    /// </summary>
    public void ClaimButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);

        int day = Singleton<cMasterPrefs>.Instance.DailyBonusClaimDay;
        // Day 7 of 7 gives 7 % 7 + 1 = 1, and day 3 gives 4.
        Singleton<cMasterPrefs>.Instance.DailyBonusClaimDay = day % Singleton<cEconomyReader>.Instance.DailyBonusRewardsList.Count + 1;
        Singleton<cMasterPrefs>.Instance.DailyBonusClaimTime = Singleton<cUtils>.Instance.GetSystemTimeNow() + kDailyBonusInterval;

        // The events name the day that was claimed, not the next one.
        Singleton<cAnalytics>.Instance.SendEvent("DailyBonusClaimed", "Day" + day);
        Singleton<cGameAnalytics>.Instance.SendDesignEvent("DailyBonusClaimed", "Day" + day);

        // The dialog is gone before the reward is paid out.
        Close();
        _reward.GiveReward();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Cash is seconds of idle income, SuperCash gems, Multiplier a free boost of that multiplier.
    /// </summary>
    private ICurrencyReward GetReward(mDailyBonusReward dailyBonusReward, out string rewardString)
    {
        switch (dailyBonusReward.Type)
        {
            case RewardType.SuperCash:
                SuperCashReward superCashReward = new SuperCashReward();
                superCashReward.Quantity = dailyBonusReward.Amount;
                // The amount is cast to int for the label, dropping any fraction.
                rewardString = (int)dailyBonusReward.Amount + " Gems";
                return superCashReward;
            case RewardType.Multiplier:
                MultiplierReward multiplierReward = new MultiplierReward();
                multiplierReward.Quantity = dailyBonusReward.Amount;
                rewardString = "x" + (int)dailyBonusReward.Amount + " Boost";
                return multiplierReward;
            default:
                TimeBasedCash cashReward = new TimeBasedCash();
                cashReward.Quantity = dailyBonusReward.Amount;
                // The label shows the computed coin amount, not the number of seconds.
                rewardString = Singleton<cUtils>.Instance.GetUICurrency(cashReward.FinalCashReward) + " Coins";
                return cashReward;
        }
    }
    #endregion
}

public class vDailyBonus
{
    private rDailyBonus viewRefs;

    public void Open(int day, string rewardString)
    {
        // cDailyBonus.Close is given to the view stack as this view's close action.
        GameObject viewObject = Singleton<cViewStack>.Instance.CreateView("DailyBonus", GameState.GamePlay, Singleton<cDailyBonus>.Instance.Close, ViewScreenType.Dialog, Layer.Top, false);
        viewRefs = viewObject.GetComponent<rDailyBonus>();

        viewRefs.titleText.text = "Daily Bonus";
        viewRefs.dayText.text = "Day " + day;
        viewRefs.rewardText.text = rewardString;

        // The claim button calls the controller directly.
        viewRefs.claimButton.onClick.AddListener(Singleton<cDailyBonus>.Instance.ClaimButtonClicked);
    }

    public void Close()
    {
        if (viewRefs == null)
        {
            return;
        }

        Object.Destroy(viewRefs.gameObject);
        // Nulled so a second Close returns at once.
        viewRefs = null;
    }
}
