using System;
using System.Collections.Generic;
using ProductManagementSDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay HUD: coins, gems, idle cash per second, the running multiplier and its time, the
/// buttons to the other screens (unlocked by farm count), the mission bar, the reward flights and
/// the tutorial steps.
/// </summary>
public class cHUD : Singleton<cHUD>
{
    #region Private Fields
    // Farm numbers whose purchase brings each HUD button, in the first region.
    private const int kAdsBoostUnlockFarm = 2;
    private const int kFarmOverviewUnlockFarm = 3;
    private const int kMarketUnlockFarm = 4;

    private rHUD hudRefs;
    private Dictionary<HudUnlockButtonType, GameObject> tutorialArrows = new Dictionary<HudUnlockButtonType, GameObject>();
    private vTutorialStep tutorialStepView;
    private Action<int> tutorialStepCallback;
    #endregion

    #region Open
    /// <summary>
    /// Needs the player loaded. The buttons stay hidden until HandleHudUnlocks shows them.
    /// </summary>
    public void Open()
    {
        GameObject viewObject = Singleton<cViewStack>.Instance.CreateView("HUD", GameState.GamePlay, null, ViewScreenType.FullScreen, Layer.Middle, true);
        hudRefs = viewObject.GetComponent<rHUD>();
        tutorialArrows.Clear();

        hudRefs.coinImage.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
        hudRefs.superCashImage.sprite = Singleton<cUtils>.Instance.GetSuperCashSprite();
        hudRefs.spinWheelTimerText.transform.SetParent(hudRefs.spinWheelButton.transform, false);

        hudRefs.farmOverviewButton.onClick.AddListener(FarmOverviewButtonClicked);
        hudRefs.shopButton.onClick.AddListener(CashStoreBtnClicked);
        hudRefs.spinWheelButton.onClick.AddListener(SpinWheelButtonClicked);
        hudRefs.mapButton.onClick.AddListener(MapButtonClicked);
        hudRefs.scrollUpButton.onClick.AddListener(Singleton<cGameplay>.Instance.GameplayScrollUpBtnClicked);
        hudRefs.scrollDownButton.onClick.AddListener(Singleton<cGameplay>.Instance.GameplayScrollDownBtnClicked);

        hudRefs.farmOverviewButton.gameObject.SetActive(false);
        hudRefs.shopButton.gameObject.SetActive(false);
        hudRefs.spinWheelButton.gameObject.SetActive(false);
        hudRefs.mapButton.gameObject.SetActive(false);

        hudRefs.rewardAnimation.Open();

        UpdateTotalCash(Singleton<cPlayer>.Instance.GetTotalCoins());
        UpdateSuperCash(Singleton<cPlayer>.Instance.SuperCash);
        UpdateIdleCash();
        ManageBoostObjects(false);
        ShowScrollButtons(false, false);

        hudRefs.missionBar.gameObject.SetActive(Singleton<cMasterPrefs>.Instance.CurrentMissionBarState);
        Singleton<cMissions>.Instance.Open(hudRefs.missionBar);

        UpdateForSpinwheelButtonState();
        cUtils.OnEverySecond += UpdateForSpinwheelButtonState;
    }
    #endregion

    #region Figures
    public void UpdateTotalCash(double coins)
    {
        if (hudRefs == null)
        {
            return;
        }
        hudRefs.totalCashText.text = Singleton<cUtils>.Instance.GetUICurrency(coins, true);
    }

    public void UpdateSuperCash(double superCash)
    {
        if (hudRefs == null)
        {
            return;
        }
        hudRefs.superCashText.text = Singleton<cUtils>.Instance.GetUICurrency(superCash, true);
    }

    /// <summary>
    /// The region's idle income, which already holds the multiplier.
    /// </summary>
    public void UpdateIdleCash()
    {
        if (hudRefs == null)
        {
            return;
        }
        hudRefs.idleCashText.text = Singleton<cUtils>.Instance.GetUICurrency(Singleton<cPlayer>.Instance.GetIdleCash()) + "/s";
    }

    public void UpdateBoostFactor(int boostFactor)
    {
        hudRefs.boostFactorText.text = "x" + boostFactor;
    }

    public void UpdateBoostTime(int remainingTime)
    {
        hudRefs.boostTimeText.text = Singleton<cUtils>.Instance.GetShortUITimeFormat(remainingTime);
    }

    /// <summary>
    /// The multiplier and its time show only while a boost runs; the idle cash follows its end.
    /// </summary>
    public void ManageBoostObjects(bool active)
    {
        hudRefs.boostFactorText.gameObject.SetActive(active);
        hudRefs.boostTimeText.gameObject.SetActive(active);
        UpdateIdleCash();
    }

    /// <summary>
    /// The HUD's wheel button reads the time to the next spin, or "Spin!" once it is due.
    /// </summary>
    public void UpdateForSpinwheelButtonState()
    {
        int remainingTime = Singleton<cMasterPrefs>.Instance.GetSpinWheelTime() - Singleton<cUtils>.Instance.GetSystemTimeNow();
        hudRefs.spinWheelTimerText.text = remainingTime > 0 ? Singleton<cUtils>.Instance.GetShortUITimeFormat(remainingTime) : "Spin!";
    }

    /// <summary>
    /// While the wheel is open only the top counters stay in use: the HUD's buttons are off.
    /// </summary>
    public void UpdateTopPanelForSpinWheel(bool isSpinWheelOpen)
    {
        hudRefs.farmOverviewButton.interactable = !isSpinWheelOpen;
        hudRefs.shopButton.interactable = !isSpinWheelOpen;
        hudRefs.spinWheelButton.interactable = !isSpinWheelOpen;
        hudRefs.mapButton.interactable = !isSpinWheelOpen;
    }

    public void ShowScrollButtons(bool upActive, bool downActive)
    {
        hudRefs.scrollUpButton.gameObject.SetActive(upActive);
        hudRefs.scrollDownButton.gameObject.SetActive(downActive);
    }

    /// <summary>
    /// A banner of size pixels at the bottom pushes the bottom panel up by its height.
    /// </summary>
    public void AdjustBottomPanelForBanner(bool isBannerShown, float size)
    {
        RectTransform bottomPanel = hudRefs.bottomPanel.GetComponent<RectTransform>();
        bottomPanel.anchoredPosition = new Vector2(bottomPanel.anchoredPosition.x, isBannerShown ? size : 0f);
    }

    /// <summary>
    /// Icons fly to the coin or gem counter and together add exactly quantity.
    /// </summary>
    public void AnimateReward(double quantity, RewardType rewardType)
    {
        Transform target = rewardType == RewardType.SuperCash ? hudRefs.superCashImage.transform : hudRefs.coinImage.transform;
        hudRefs.rewardAnimation.AnimateReward(quantity, rewardType, target);
    }

    public void ShowMissionHudBarAnimation()
    {
        Singleton<cMasterPrefs>.Instance.CurrentMissionBarState = true;
        hudRefs.missionBar.gameObject.SetActive(true);
        Singleton<cAnimation>.Instance.PlayPunchAnimation(hudRefs.missionBar.transform, 0.2f);
    }
    #endregion

    #region HUD Unlocks
    /// <summary>
    /// In the first region the wheel comes with farm 2, the farm overview with farm 3 and the shop
    /// with farm 4, each pointed at by an arrow until first used. Any other region (or prestige)
    /// has them all. The map shows once a second crop is unlocked.
    /// </summary>
    public void HandleHudUnlocks(int farmPatchNumber, bool isCornUnlocked)
    {
        ManageHudButton(HudUnlockButtonType.AdsBoost, kAdsBoostUnlockFarm, farmPatchNumber, isCornUnlocked);
        ManageHudButton(HudUnlockButtonType.FarmOverview, kFarmOverviewUnlockFarm, farmPatchNumber, isCornUnlocked);
        ManageHudButton(HudUnlockButtonType.Market, kMarketUnlockFarm, farmPatchNumber, isCornUnlocked);

        if (isCornUnlocked || Singleton<cPlayer>.Instance.GetUnlockRegionCount(Singleton<cPlayer>.Instance.CurrentSelectedContinentID) > 1)
        {
            hudRefs.mapButton.gameObject.SetActive(true);
        }
    }

    private void ManageHudButton(HudUnlockButtonType type, int unlockFarmNumber, int farmPatchNumber, bool isCornUnlocked)
    {
        if (!isCornUnlocked && farmPatchNumber < unlockFarmNumber)
        {
            return;
        }
        GetHudButton(type).gameObject.SetActive(true);
        if (!isCornUnlocked && !Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(type))
        {
            ShowHUDTutorialArrow(type);
        }
    }

    /// <summary>
    /// One arrow per button; it goes when the button is tapped.
    /// </summary>
    public void ShowHUDTutorialArrow(HudUnlockButtonType type)
    {
        GameObject arrow;
        if (tutorialArrows.TryGetValue(type, out arrow) && arrow != null)
        {
            return;
        }
        tutorialArrows[type] = cUtils.AddTutorialArrow(GetHudButton(type).transform);
    }

    private void RemoveHUDTutorialArrow(HudUnlockButtonType type)
    {
        GameObject arrow;
        if (tutorialArrows.TryGetValue(type, out arrow))
        {
            if (arrow != null)
            {
                Destroy(arrow);
            }
            tutorialArrows.Remove(type);
        }
    }

    private Button GetHudButton(HudUnlockButtonType type)
    {
        switch (type)
        {
            case HudUnlockButtonType.FarmOverview:
                return hudRefs.farmOverviewButton;
            case HudUnlockButtonType.Market:
                return hudRefs.shopButton;
            default:
                return hudRefs.spinWheelButton;
        }
    }
    #endregion

    #region Buttons
    private void FarmOverviewButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        RemoveHUDTutorialArrow(HudUnlockButtonType.FarmOverview);
        Singleton<cMasterPrefs>.Instance.UnLockHudView(HudUnlockButtonType.FarmOverview);
        Singleton<cFarmOverview>.Instance.Open();
    }

    /// <summary>
    /// Opens the shop; also the "Go To Shop" of the not-enough dialogs.
    /// </summary>
    public void CashStoreBtnClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        RemoveHUDTutorialArrow(HudUnlockButtonType.Market);
        Singleton<cMasterPrefs>.Instance.UnLockHudView(HudUnlockButtonType.Market);
        Singleton<cPremiumBoosts>.Instance.Open();
    }

    /// <summary>
    /// The wheel's free spin unlocks it; closing the wheel before that brings the arrow back.
    /// </summary>
    private void SpinWheelButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        RemoveHUDTutorialArrow(HudUnlockButtonType.AdsBoost);
        Singleton<cBoost>.Instance.Open();
    }

    private void MapButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cGame>.Instance.LoadRespectiveGameState(GameState.Map);
    }
    #endregion

    #region Tutorial
    /// <summary>
    /// A dialog with its close button.
    /// </summary>
    public void ShowTutorialStep(int step)
    {
        ShowTutorialStep(step, true, true, null);
    }

    /// <summary>
    /// One step shows at a time; a new one replaces the last. Closing a dialog reports the step to
    /// cGameplay.TutorialDialogClosed and then to onClose; closing step 7 completes the tutorial.
    /// </summary>
    public void ShowTutorialStep(int step, bool isDialog, bool showCloseButton, Action<int> onClose)
    {
        CloseTutorialStep();
        tutorialStepCallback = onClose;
        tutorialStepView = new vTutorialStep();
        tutorialStepView.Open(step, isDialog, showCloseButton, TutorialStepClosed);
    }

    /// <summary>
    /// Takes the step away if it is the one showing.
    /// </summary>
    public void RemoveTutorialStep(int step)
    {
        if (tutorialStepView != null && tutorialStepView.Step == step)
        {
            CloseTutorialStep();
        }
    }

    private void CloseTutorialStep()
    {
        if (tutorialStepView != null)
        {
            tutorialStepView.Close();
            tutorialStepView = null;
        }
        tutorialStepCallback = null;
    }

    private void TutorialStepClosed()
    {
        if (tutorialStepView == null)
        {
            return;
        }
        int step = tutorialStepView.Step;
        Action<int> callback = tutorialStepCallback;
        CloseTutorialStep();
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);

        // Saved first, so the farmers and vans that TutorialDialogClosed(7) sets idle wave.
        if (step == 7)
        {
            CompleteTutorial();
        }
        Singleton<cGameplay>.Instance.TutorialDialogClosed(step);
        if (callback != null)
        {
            callback(step);
        }
    }

    private void CompleteTutorial()
    {
        Singleton<cMasterPrefs>.Instance.IsTutorialComplete = true;
        PMSServerController.SharedInstance().SendEvent(PMSEventName.tutorialComplete, string.Empty, 0, 0, string.Empty);
        PMSUserData.sharedData().setTutorialMode(false);
        Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.TutorialComplete);
        Singleton<cAnalytics>.Instance.SendEvent("TutorialComplete");
        Singleton<cGameAnalytics>.Instance.SendDesignEvent("TutorialComplete");
    }
    #endregion
}

/// <summary>
/// The HUD prefab's references.
/// </summary>
public class rHUD : MonoBehaviour
{
    public Text totalCashText;
    public Image coinImage;
    public Text superCashText;
    public Image superCashImage;
    public Text idleCashText;
    public Text boostFactorText;
    public Text boostTimeText;

    public GameObject bottomPanel;
    public Button farmOverviewButton;
    public Button shopButton;
    public Button spinWheelButton;
    public Text spinWheelTimerText;
    public Button mapButton;

    public Button scrollUpButton;
    public Button scrollDownButton;

    public rMissionBar missionBar;
    public vHUDRewardAnimation rewardAnimation;
}
