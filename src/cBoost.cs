/*
 * Runs the spin-wheel reward screen. Open loads the wheel's reward values, opens the view and
 * enables the ad button once the stored next-spin time has passed. A button press either grants a
 * free tutorial spin or shows a rewarded ad, whose completion callback starts a spin. The spin
 * coroutine picks a slot index and animates the view. SpinWheelRotationComplete then applies a
 * timed multiplier, cash or super cash for that slot and schedules the next allowed spin.
 * boostTypes and boostFactors are parallel arrays read with the same slot index, and the spinning
 * flag stops Close from running mid-spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class cBoost : Singleton<cBoost>
{
    /// <summary>
    /// The wheel's slot order. A chosen index selects both the type here and the value in
    /// boostFactors, so boostFactors needs at least eight entries in the same order.
    /// </summary>
    public RewardType[] boostTypes = new RewardType[] {
        RewardType.SuperCash,
        RewardType.Cash,
        RewardType.Multiplier,
        RewardType.Cash,
        RewardType.SuperCash,
        RewardType.Cash,        
        RewardType.Multiplier,
        RewardType.Cash,        
    };
    vBoost boostView;
    public List<float> boostFactors;
    /// <summary>
    /// True until the AdsBoost HUD button is unlocked; while it is set, the ad button gives a free
    /// spin instead of an ad.
    /// </summary>
    bool showTutorial;
    /// <summary>
    /// Set when the view starts rotating and cleared in SpinWheelRotationComplete; Close returns
    /// early while it is set.
    /// </summary>
    bool spinning;

    public void Open()
    {
        boostFactors = cEconomyReader.Instance.SpinWheelRewardsList;
        showTutorial = !cMasterPrefs.Instance.IsHudViewunLocked(HudUnlockButtonType.AdsBoost);
        boostView = new vBoost();
        boostView.Open();
        cHUD.Instance.UpdateTopPanelForSpinWheel(true);
        ManageBoost(); 
        cAnalytics.Instance.SendEvent("SpinWheelOpen");
        cGameAnalytics.Instance.SendDesignEvent("SpinWheelOpen");
    }

    public void Close()
    {
        if (spinning)
            return;
        boostView.Close();
        
        cHUD.Instance.UpdateTopPanelForSpinWheel(false);
        if (showTutorial)
            cHUD.Instance.ShowHUDTutorialArrow(HudUnlockButtonType.AdsBoost);
    }

    private void ManageBoost()
    {
        // Both times are in GetSystemTimeNow's units, and the button stays disabled until the time
        // saved after the last spin is reached.
        int nextSpinTime = cMasterPrefs.Instance.GetSpinWheelTime();
        int timeNow = cUtils.Instance.GetSystemTimeNow();

        if (timeNow >= nextSpinTime)
        {
            boostView.ManageAdsButtonState(true);
            if (showTutorial)
                boostView.ShowTutorial();
        }
        else
        {
            boostView.ManageAdsButtonState(false);
        }
    }

    private void GiveFreeBoost()
    {
        showTutorial = false;
        cMasterPrefs.Instance.UnLockHudView(HudUnlockButtonType.AdsBoost);
        boostView.RemoveTutorialArrow();
        // Slot 1 is a Cash slot, so the tutorial spin always pays cash.
        this.SpinWheel(1);
        cAnalytics.Instance.SendEvent("FreeSpin");
        cGameAnalytics.Instance.SendDesignEvent("FreeSpin");
    }

    IEnumerator SpinTheWheel(int index = -1)
    {
        // Waits one frame before the sound and the animation start.
        yield return null;
        cGameAudio.Instance.PlaySFX(kAudio.SFX.SpinWheelWithReward);

        //------------- getting reward -----------------
        int boostIndex = GetRewardIndex();
        // A caller-supplied index overrides the random pick, although GetRewardIndex has already
        // run and used up random draws.
        if (index != -1)
            boostIndex = index;
        boostView.SpinWheel(boostFactors[boostIndex], boostTypes[boostIndex], SpinWheelRotationComplete);
        spinning = true;

        cAdjust.Instance.SendEvent(AdjustEventType.SpinwheelAdPlacement);
    }

    private void SpinWheel(int index = -1)
    {
        StartCoroutine(SpinTheWheel(index));
    }

    /// <summary>
    /// Picks a slot in two stages: first a category by weight, then a slot within it. With a live
    /// boost on the current region the weights are cash 80, multiplier 10 and super cash 10;
    /// without one they are 50/50/0, so super cash can only come up while a boost runs. Example
    /// with no boost: a draw of 62 is not below 50 but is below 100, so a multiplier slot is
    /// chosen.
    /// </summary>
    private int GetRewardIndex()
    {
        float cashProbability = 65f;
        float superCashProbability = 25f;
        float multiplierProbability = 10f;

        bool hasActiveBoost = false;

        int activeBoostMultiplier = -1;

        mPlayerBoost boost = cMasterPrefs.Instance.LoadBoost(cGameplay.Instance.CurrentContinentID, cGameplay.Instance.CurrentRegionID);

        // A boost counts as active only while its end time is still in the future.
        if (boost.BoostEndTime > cUtils.Instance.GetSystemTimeNow())
        {
            hasActiveBoost = true;
            activeBoostMultiplier = boost.BoostMultiplier;
        }

        bool hasPlayerWatchedSameBoost = false;

        if (hasPlayerWatchedSameBoost)
            return GetCashRewardIndex(50, 50, 0);

        if (hasActiveBoost)
        {
            cashProbability = 80;
            multiplierProbability = 10;
            superCashProbability = 10;
        }
        else
        {
            cashProbability = 50;
            multiplierProbability = 50;
            superCashProbability = 0;
        }


        int rewardIndex = 0;
        // Float Random.Range includes both ends, so a draw equal to the total falls into the last
        // branch.
        float randomValue = UnityEngine.Random.Range(0, cashProbability + multiplierProbability + superCashProbability);
        if (randomValue < cashProbability)
        {
            if (hasPlayerWatchedSameBoost)
                rewardIndex = GetCashRewardIndex(50, 50, 0);
            else
                rewardIndex = GetCashRewardIndex(25, 35, 40);
        }
        else if (randomValue < cashProbability + multiplierProbability)
        {
            // If the running boost already has the slot-2 multiplier, slot 2 is chosen outright;
            // otherwise slots 2 and 6 are even.
            if (hasActiveBoost && activeBoostMultiplier == boostFactors[2])
                rewardIndex = GetBoostRewardIndex(100, 0);
            else
                rewardIndex = GetBoostRewardIndex(50, 50);
        }
        else
        {
            rewardIndex = GetSuperCashRewardIndex(50, 50);
        }

        return rewardIndex;
    }

    /// <summary>
    /// Maps cash weights to a slot: large gives 3, medium gives 7, and small gives 1 or 5. Example
    /// with 25/35/40: a draw of 30 is not below 25 but is below 60, so the result is slot 7.
    /// </summary>
    int GetCashRewardIndex(float largeProbability, float mediumProbability, float smallProbability)
    {
        int rewardIndex = 0;
        float randomValue = UnityEngine.Random.Range(0, largeProbability + mediumProbability + smallProbability);

        if (randomValue < largeProbability)
        {
            rewardIndex = 3;
        }
        else if (randomValue < largeProbability + mediumProbability)
        {
            rewardIndex = 7;
        }
        else
        {
            // Integer Random.Range leaves out 100, giving 0–99; 51–99 selects slot 1 and 0–50
            // selects slot 5, a 49:51 split.
            float randomValueForSmallCashRewardIndex = UnityEngine.Random.Range(0, 100);

            if (randomValueForSmallCashRewardIndex > 50)
                rewardIndex = 1;
            else
                rewardIndex = 5;
        }

        return rewardIndex;
    }

    /// <summary>
    /// Large gives slot 2 and small gives slot 6, the two Multiplier slots; weights of 100/0 always
    /// give slot 2.
    /// </summary>
    int GetBoostRewardIndex(float largeProbability, float smallProbability)
    {
        int rewardIndex = 0;
        float randomValue = UnityEngine.Random.Range(0, largeProbability + smallProbability);

        if (randomValue < largeProbability)
        {
            rewardIndex = 2;
        }
        else
        {
            rewardIndex = 6;
        }
        return rewardIndex;
    }

    /// <summary>
    /// Large gives slot 4 and small gives slot 0, the two SuperCash slots.
    /// </summary>
    int GetSuperCashRewardIndex(float largeProbability, float smallProbability)
    {
        int rewardIndex = 0;
        float randomValue = UnityEngine.Random.Range(0, largeProbability + smallProbability);

        if (randomValue < largeProbability)
        {
            rewardIndex = 4;
        }
        else
        {
            rewardIndex = 0;
        }
        return rewardIndex;
    }

    public void AdButtonClicked()
    {
        if (showTutorial)
        {
            GiveFreeBoost();
        }
        else
        {
            // Without a network the player sees a dialog and no ad is requested.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                cCommonDialog.Instance.ShowCommonDialog(dTitle: "No Internet!", dMessage: "Please connect to internet.", dBtnText: "OK");

                return;
            }

            if (!cAds.Instance.IsAdsAvaiable)
            {
                cCommonDialog.Instance.ShowCommonDialog(dTitle: "No Ads Available!", dMessage: "Ads are not available. Please Try Again.", dBtnText: "OK");
                return;
            }


            // The ad result arrives later in OnVideoAdComplete; the analytics events below record
            // the placement whether or not the ad finishes.
            cAds.Instance.ShowAd(OnVideoAdComplete);

            cAnalytics.Instance.SendEvent("AdPlacement", "Spinwheel");
            cGameAnalytics.Instance.SendDesignEvent(new string[] { "AdPlacement", "Spinwheel" });
        }
    }

    public void CloseButtonClicked()
    {
        Close();
    }

    public void OnVideoAdComplete(int adComplete)
    {
        // Only result code 0 starts a spin; any other code just logs and leaves the wheel and spin
        // timer untouched.
        if (adComplete == 0)
        {
            this.SpinWheel();
        }
        else
        {
            Debug.Log("User Cancel or Press Ads skip");
        }
    }

    public void SpinWheelRotationComplete(int rewardIndex)
    {
        spinning = false;
        RewardType prizeType = boostTypes[rewardIndex];
        float boostFactor = boostFactors[rewardIndex];


        switch (prizeType)
        {
            case RewardType.Multiplier:
                // The boost lasts 300 units of GetSystemTimeNow's clock from now, and the same 300
                // is shown as the premium boost time.
                int boostTime = 300;

                Sprite prizeIcon = boostView.boostRefference.spinWheel.prizeIcons[rewardIndex].sprite;
                mPlayerBoost boost = new mPlayerBoost
                {
                    ContinentID = cPlayer.Instance.CurrentSelectedContinentID,
                    RegionID = cPlayer.Instance.CurrentSelectedRegionID,
                    BoostMultiplier = (int)boostFactors[rewardIndex],
                    BoostEndTime = cUtils.Instance.GetSystemTimeNow() + boostTime
                };

                // The boost is stored under the player's selected continent and region before
                // gameplay is asked to apply it.
                cMasterPrefs.Instance.SaveBoost(boost);
                cGameplay.Instance.SetPlayerBoost();

                // ID is 2 for multipliers above 2 and 0 otherwise; the icon is the one drawn on
                // the winning slot.
                vPremiumBoostItemView.Show(new mPremiumBoost
                {
                    ID = boost.BoostMultiplier > 2 ? 2 : 0,
                    Multiplier = boost.BoostMultiplier,
                    Time = boostTime
                }, prizeIcon);
                break;
            
            case RewardType.Cash:
                double playerIdlecash = cPlayer.Instance.GetIdleCash();

                //for low rich players
                if (playerIdlecash < 25)
                    playerIdlecash = 25;

                // Example: a factor of 3 with idle cash 10 raises the cash to 25 and pays 75.
                cHUD.Instance.AnimateReward(boostFactor * playerIdlecash, RewardType.Cash);
                break;
            
            case RewardType.SuperCash:
                // Super cash pays the slot value itself, whatever the player's income.
                cHUD.Instance.AnimateReward(boostFactor, RewardType.SuperCash);
                break;
        }
        
        
        // This runs after every reward type, so the free tutorial spin also starts the wait;
        // ManageBoost then disables the ad button until the interval passes.
        cMasterPrefs.Instance.SetSpinWheelTime(cUtils.Instance.GetSystemTimeNow() + cMasterPrefs.Instance.GetSpinWheelInterval());
        ManageBoost();
        cHUD.Instance.UpdateForSpinwheelButtonState();
    }

}
