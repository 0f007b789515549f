/*
 * Runs the farm screen for the continent and region selected in cPlayer. Open builds the gameplay
 * view, loads the premium boost, creates one view per owned farm plus the unlock or barrier slot,
 * adds the tractor and minivans, and subscribes to the one-second timer; Close removes those
 * subscriptions. Harvest moves in one direction. Tractor trips chain ManageTractorAnimation,
 * TractorAnimationStepComplete and LoadCartAfterDelay, and each finished trip adds its load to a
 * shared pool. Minivans take from that pool through GetCollectedHarvest, and
 * HarvestCollectedByMiniVan turns it into coins. Managers on the tractor, minivans and farms move
 * through Boosting, Waiting and Ready, and their factors are kept in fields that scale trip
 * timing, capacity and upgrade prices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;
using ProductManagementSDK;
using alvezo.hypercausalplugin;
/// <summary>
/// Other classes reach this controller through Singleton&lt;cGameplay&gt;.Instance, and it calls
/// itself the same way in several places.
/// </summary>
public class cGameplay : Singleton<cGameplay> {

    #region Private Fields
    //State Variables
    private ContinentID _currentContinentID;
    private RegionID _currentRegionID;

    /// <summary>
    /// Created anew on every Open, so any method that touches the view must run after Open.
    /// </summary>
    private vGameplay gameplayView;

    /// <summary>
    /// Holds one view per owned farm, in the order they were added. The tractor's tractorFarmIndex
    /// indexes into this list, so the list order is also the order of the tractor's route.
    /// </summary>
    private List<vFarmPatch> farmPatchViews;

    /// <summary>
    /// Holds the slot that sells the next farm, or the slot for the barrier that blocks it.
    /// PopulateFarmPatches creates one or the other depending on the barrier state, and later
    /// unlocks and barrier removal recreate or reuse them.
    /// </summary>
    private vUnlockFarmPatch unlockFarmPatchView;
    private vUnlockBarrierPatch unlockBarrierPatchView;

    //Tractor
    private mTractor _tractor;
    /// <summary>
    /// Set to true while a tractor trip is running. It stops a tap from starting a second trip and
    /// decides whether a newly assigned manager has to kick off a trip.
    /// </summary>
    public bool isTractorAnimating = false;

    //MiniVan
    private mMiniVan _miniVan;

    private mPlayerTractor _playerTractor;
    private mPlayerMiniVan _playerMiniVan;
    private mPlayerManager _playerTractorManager;
    private mPlayerManager _playerMiniVanManager;
    /// <summary>
    /// Makes AddTractor add the tractor view only once per Open. HandleFirstPatchLevelUpUnlocks and
    /// PopulateFarmPatches may both call AddTractor.
    /// </summary>
    public bool isTractorAdded = false;
    /// <summary>
    /// Set by every AddMiniVan call. It tells TractorAnimationCycleComplete and
    /// HandleFirstPatchLevelUpUnlocks whether the first van still has to be created.
    /// </summary>
    private bool _isMiniVanAdded = false;
    private GameObject miniVanTutorialArrow;

    /// <summary>
    /// Holds the premium boost for the current region. SetPlayerBoost replaces an expired boost
    /// with a fresh mPlayerBoost, so after Open this is not null.
    /// </summary>
    private mPlayerBoost _playerBoost;

    /// <summary>
    /// Loaded from Resources on the first request and cached after that.
    /// </summary>
    private BoostAnimation boostAnimationEffectPrefab;

    #endregion

    #region Properties
    public ContinentID CurrentContinentID {
        get {
            return _currentContinentID;
        }
    }
    public RegionID CurrentRegionID {
        get {
            return _currentRegionID;
        }
    }
    public mPlayerTractor PlayerTractor {
        get { return _playerTractor; }
    }
    public mPlayerMiniVan PlayerMiniVan {
        get { return _playerMiniVan; }
    }
    public mPlayerManager PlayerTractorManager {
        get { return _playerTractorManager; }
    }
    public mPlayerManager PlayerMiniVanManager {
        get { return _playerMiniVanManager; }
    }
    public List<vFarmPatch> FarmPatchViews {
        get {
            return farmPatchViews;
        }
    }
    /// <summary>
    /// Uses the region boost's multiplier only while its end time is still in the future, and
    /// otherwise uses 1; the result is then multiplied by cPlayer's premium multiplier. Example:
    /// with a boost multiplier of 2 that has 100 s left and a premium multiplier of 3, the result
    /// is 6. Once the boost expires, the result is 3.
    /// </summary>
    public int BoostMultiplier {
        get {
            int boostMultiplier = 1;

            int boostRemainingTime = 0;
            if (_playerBoost != null) {
                boostRemainingTime = _playerBoost.BoostEndTime - Singleton<cUtils>.Instance.GetSystemTimeNow();
            }

            if (boostRemainingTime > 0) {
                boostMultiplier = _playerBoost.BoostMultiplier;
            }
            return boostMultiplier * Singleton<cPlayer>.Instance.PremiumBoostMultiplier;
        }
    }
    /// <summary>
    /// Gives the seconds left on the region boost, clamped by the premium minimum whenever that
    /// minimum is positive. Examples: 300 s left with a minimum of 120 gives 120; an expired boost
    /// at -5 with a minimum of 120 gives 120; a minimum of 0 leaves -5 as it is. It reads
    /// _playerBoost without a null check, so SetPlayerBoost must have loaded it first.
    /// </summary>
    private int RemainingBoostTime {
        get {
            int remainingTime = _playerBoost.BoostEndTime - Singleton<cUtils>.Instance.GetSystemTimeNow();

            int minimumRemainingBoostTime = Singleton<cPlayer>.Instance.MinimumPremiumBoostsRemainingTime;
            if (minimumRemainingBoostTime > 0) {
                if (remainingTime > 0) {
                    remainingTime = Mathf.Min(minimumRemainingBoostTime, remainingTime);
                } else {
                    remainingTime = minimumRemainingBoostTime;
                }
            }
            return remainingTime;
        }
    }

    /// <summary>
    /// Sets how many levels an upgrade button buys for each kind of object.
    /// UpdateSelectionUpgradeFactors resets all three to X1 on every Open.
    /// </summary>
    public SelectedUpgrade TractorSelectionUpgrade { get; set; }
    public SelectedUpgrade FarmSelectionUpgrade { get; set; }
    public SelectedUpgrade MinivanSelectionUpgrade { get; set; }
    #endregion

    #region Public Methods

    /// <summary>
    /// The order of these steps matters. The view must exist before anything draws into it. The
    /// region IDs must be set before SetPlayerBoost loads the boost by those IDs. miniVansList must
    /// exist before UpdateMiniVanObject loops over it. Farm views must exist before ManageMiniVans,
    /// because it adds vans only when at least one farm exists.
    /// </summary>
    public void Open() {
        gameplayView = new vGameplay();
        gameplayView.Open();

        // Clears the per-session flags and cached managers so a reopened screen adds the tractor
        // again and reloads its managers.
        isTractorAdded = false;
        _isMiniVanAdded = false;
        _playerTractorManager = null;
        _playerMiniVanManager = null;

        _currentContinentID = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
        _currentRegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;

        SetPlayerBoost();

        // The van list has to be created before UpdateMiniVanObject runs, because that method
        // loops over it.
        miniVansList = new List<MiniVan>();

        UpdateMiniVanObject();

        ManageFarmPatches();

        ManageMiniVans();

        // Runs after the farms and vans are built, so any manager that is still mid-boost has its
        // factors applied to the objects that now exist.
        UpdateManagerStateBoost();

        UpdateSelectionUpgradeFactors();

        // Each Open adds one subscription and Close removes one, so Open must be paired with Close
        // to avoid ticking twice.
        cUtils.OnEverySecond += OnTimerTick;
    }

    public void Close() {
        // Both handlers are removed. Removing UpdateRemainingTime when it was never added leaves
        // the event unchanged.
        cUtils.OnEverySecond -= OnTimerTick;
        cUtils.OnEverySecond -= UpdateRemainingTime;
        gameplayView.Close();
    }

    #region Farm Patch Methods
    /// <summary>
    /// Rebuilds the farm list from saved data, then sizes the tractor's tap area to the new farm
    /// count.
    /// </summary>
    private void ManageFarmPatches() {
        farmPatchViews = new List<vFarmPatch>();
        PopulateFarmPatches();
        AdjustTractorClickArea();
    }
    
    private void UpdateSelectionUpgradeFactors() {
        TractorSelectionUpgrade = SelectedUpgrade.X1;
        FarmSelectionUpgrade = SelectedUpgrade.X1;
        MinivanSelectionUpgrade = SelectedUpgrade.X1;
    }
    
    /// <summary>
    /// Only tutorial steps 1 and 7 trigger follow-up work; any other step number does nothing here.
    /// </summary>
    public void TutorialDialogClosed(int step) {
        switch (step) {
            case 1:
                ShowAddFarmTutorialStep();
                break;
            case 7:
                PlayFarmWavingAnimations();
                AskNotificationPermission();
                Singleton<cHUD>.Instance.ShowMissionHudBarAnimation();
                break;
        }
    }

    public void AskNotificationPermission() {
    }

    /// <summary>
    /// Restarts the idle animation on every farmer, the tractor and every van. Each van receives 0
    /// as its argument.
    /// </summary>
    private void PlayFarmWavingAnimations() {
        foreach (vFarmPatch patchView in farmPatchViews) {
            patchView.PlayFarmerIdleAnimation();
        }
        gameplayView.ResetTractorWavingAnimations();

        for (int i = 0; i < miniVansList.Count; i++) {
            miniVansList[i].PlayIdleAnimation(0);
        }
    }

    /// <summary>
    /// Expects unlockFarmPatchView to exist. Tutorial step 2 is shown only for NorthAmerica /
    /// CentralAmerica at prestige index 0.
    /// </summary>
    private void ShowAddFarmTutorialStep() {
        unlockFarmPatchView.AddTutorialArrow();
        
        ContinentID savedContinentId = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
        RegionID savedRegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
        // for central america, idx 0
        if (savedContinentId == ContinentID.NorthAmerica && savedRegionID == RegionID.CentralAmerica && Singleton<cPlayer>.Instance.GetRegionPrestigeIndex(savedContinentId, savedRegionID) == 0) {
            Singleton<cHUD>.Instance.ShowTutorialStep(2, false, false, null);
        }
    }

    /// <summary>
    /// Builds the farm row from saved farms. It records farm 1's level and the highest other farm
    /// number, which feed UpdateProgressiveUnlocks, and adds a spacer after every fifth farm to
    /// leave room for a bridge. Example: with 5 farms and a locked barrier, farm 5 is the last
    /// farm, so no spacer is added, the barrier cost for farm 6 is positive, and the barrier view
    /// is shown instead of the unlock slot.
    /// </summary>
    private void PopulateFarmPatches() {
        List<mPlayerFarm> playerFarms = Singleton<cPlayer>.Instance.GetPlayerFarms(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);

        // maxFarmPatchNumber ignores farm 1, so it stays 0 when only one farm exists.
        int maxFarmPatchNumber = 0;
        int farmPatchOneLevel = 0;

        // Asks for the cost of the barrier before the next farm (count + 1). A positive value
        // means a barrier stands in front of that farm.
        double barrierUnlockCost = Singleton<cFarm>.Instance.GetBarrierUnlockCost(_currentContinentID, _currentRegionID, playerFarms.Count + 1);
        mBarrierUnlock playerBarrierUnlock = Singleton<cPlayer>.Instance.GetBarrierUnlock();
        for (int i = 0; i < playerFarms.Count; i++) {
            mPlayerFarm playerFarm = playerFarms[i];

            if (playerFarm.FarmNumber == 1) {
                farmPatchOneLevel = playerFarm.Level;
            } else {
                maxFarmPatchNumber = Mathf.Max(maxFarmPatchNumber, playerFarm.FarmNumber);
            }

            AddFarmPatch(playerFarm);

            // Adds a spacer after farms 5, 10, 15 and so on, but never after the farm whose number
            // equals kMaxFarmCount.
            if (playerFarm.FarmNumber % 5 == 0 && playerFarm.FarmNumber != kGame.kMaxFarmCount) {
                // Leaves out the spacer when this is the last farm and its barrier is still
                // locked, because the barrier view takes that spot.
                if (!(i == playerFarms.Count - 1 && !playerBarrierUnlock.IsUnlocked)) {
                    AddEmptyPatch();
                }
            }
        }

        if (barrierUnlockCost > 0 && !playerBarrierUnlock.IsUnlocked) {
            unlockBarrierPatchView = new vUnlockBarrierPatch();
            // An UnlockTime of -1 means the timer was never started, as set by ResetSavedBarrier
            // and RemoveBarrier. Any other value means a timer is running, so the view opens in
            // Active state with the seconds left and a cost of -1.
            if (playerBarrierUnlock.UnlockTime > -1) {
                int remainingTime = Singleton<cUtils>.Instance.GetTimeDifference(playerBarrierUnlock.UnlockTime, Singleton<cUtils>.Instance.GetSystemTimeNow());
                unlockBarrierPatchView.Open(UnlockBarrierState.Active, playerBarrierUnlock, -1, remainingTime);
            } else {
                // An idle barrier shows its coin cost and unlock duration, both looked up for the
                // next farm number.
                unlockBarrierPatchView.Open(UnlockBarrierState.Inactive, playerBarrierUnlock, barrierUnlockCost, Singleton<cFarm>.Instance.GetBarrierUnlockTime(_currentContinentID, _currentRegionID, playerFarms.Count + 1));
            }
        } else {
            double unlockCost = Singleton<cFarm>.Instance.GetFarmUnlockCost(_currentContinentID, _currentRegionID, playerFarms.Count + 1);
            unlockFarmPatchView = new vUnlockFarmPatch();
            unlockFarmPatchView.Open(unlockCost);
            // The buy button stays disabled at the farm cap. It is also disabled while the only
            // farm is below level 10. Example: one farm at level 9 disables the button; at level
            // 10 the button is enabled.
            if (playerFarms.Count >= kGame.kMaxFarmCount || (playerFarms.Count == 1 && farmPatchOneLevel < 10)) {
                SetUnlockFarmButtonActive(false);
            } else {
                SetUnlockFarmButtonActive(true);
            }
        }

        // The tractor and vans exist only once there is at least one farm.
        if (playerFarms.Count > 0) {
            AddTractor();
            AddMiniVan();
        }

        UpdateProgressiveUnlocks(maxFarmPatchNumber, farmPatchOneLevel);
    }

    /// <summary>
    /// Floors the cost before checking and paying; 1234.7 becomes 1234. If there are too few coins
    /// it returns without any message.
    /// </summary>
    public void UnlockFarmPatchUsingCoins(double unlockCost) {
        unlockCost = Math.Floor(unlockCost);
        if (unlockCost > Singleton<cPlayer>.Instance.GetTotalCoins()) {
            return;
        }
        Singleton<cPlayer>.Instance.SubtractCoins(_currentContinentID, unlockCost);
        UnlockFarmPatch();
    }

    /// <summary>
    /// The super cash cost is not floored. The analytics label uses count + 1, which is the number
    /// the new farm is about to receive.
    /// </summary>
    public void UnlockFarmPatchUsingSuperCash(double unlockCost) {
        if (unlockCost > Singleton<cPlayer>.Instance.SuperCash) {
            return;
        }

        Singleton<cPlayer>.Instance.SubtractSuperCash(unlockCost);
        int numberOfFarmPatches = Singleton<cPlayer>.Instance.GetPlayerFarms(_currentContinentID, _currentRegionID).Count + 1;
        Singleton<cGameAnalytics>.Instance.SendGemsResourceSinkEvent((float)unlockCost, "AddFarm", "Farm" + numberOfFarmPatches);
        UnlockFarmPatch();
    }

    /// <summary>
    /// The new farm's number is the current count + 1. It is saved at level 1, logged, shown with
    /// animation, and run through the HUD unlocks. The method then prepares the slot for the farm
    /// after it.
    /// </summary>
    private void UnlockFarmPatch() {
        int numberOfFarmPatches = Singleton<cPlayer>.Instance.GetPlayerFarms(_currentContinentID, _currentRegionID).Count + 1;
        CheckforRateUs(numberOfFarmPatches);
        mPlayerFarm playerFarmInfo = new mPlayerFarm(1, numberOfFarmPatches, -1);
        Singleton<cPlayer>.Instance.AddPlayerFarm(_currentContinentID, _currentRegionID, playerFarmInfo);

      
        string addFarmEvent = "AddFarm" + numberOfFarmPatches + _currentRegionID.ToString();
         Singleton<cAnalytics>.Instance.SendEvent(addFarmEvent);
        Singleton<cGameAnalytics>.Instance.SendDesignEvent(addFarmEvent);

        Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.FarmAdded);
        HCController.Instance().SendFacebookEvent("level_achieved", "AddFarm_" + numberOfFarmPatches.ToString(), _currentRegionID.ToString(), string.Empty);

        AddFarmPatch(playerFarmInfo, true);
        HandleNewPatchInstalledUnlocks(playerFarmInfo.FarmNumber);

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.FarmPlace);

        // The next purchasable farm is one past the farm just added. If a barrier stands before
        // it, the barrier view replaces the buy button.
        int nextFarmPatchNumber = numberOfFarmPatches + 1;
        double barrierUnlockCost = Singleton<cFarm>.Instance.GetBarrierUnlockCost(_currentContinentID, _currentRegionID, nextFarmPatchNumber);
        if (barrierUnlockCost > 0) {
            int barrierUnlockTime = Singleton<cFarm>.Instance.GetBarrierUnlockTime(_currentContinentID, _currentRegionID, nextFarmPatchNumber);
            if (unlockBarrierPatchView == null) {
                unlockBarrierPatchView = new vUnlockBarrierPatch();
            }
            unlockBarrierPatchView.Open(UnlockBarrierState.Inactive, Singleton<cPlayer>.Instance.GetBarrierUnlock(), barrierUnlockCost, barrierUnlockTime);
            SetUnlockFarmButtonActive(false);
        } else {
            double unlockCost = Singleton<cFarm>.Instance.GetFarmUnlockCost(_currentContinentID, _currentRegionID, nextFarmPatchNumber);
            if (unlockFarmPatchView != null) {
                unlockFarmPatchView.ResetForNextPatch(unlockCost);
            } else {
                unlockFarmPatchView = new vUnlockFarmPatch();
                unlockFarmPatchView.Open(unlockCost);
            }

            // The button is disabled after the very first farm, because a second farm needs farm 1
            // at level 10. It is also disabled at the farm cap.
            if (numberOfFarmPatches == 1 || numberOfFarmPatches >= kGame.kMaxFarmCount) {
                SetUnlockFarmButtonActive(false);
            }

            // Clears the stored barrier record so the next barrier starts from a fresh, unstarted
            // state.
            ResetSavedBarrier();
        }
        Singleton<cVideoAds>.Instance.UpdateFarmsCount();
        eMissionEvents.UpdateAddFarmMission(numberOfFarmPatches);
        AdjustTractorClickArea();
    }

    /// <summary>
    /// Marks the saved barrier as not started and not unlocked, then writes it back through
    /// cPlayer.
    /// </summary>
    private void ResetSavedBarrier() {
        mBarrierUnlock playerBarrierUnlock = Singleton<cPlayer>.Instance.GetBarrierUnlock();
        playerBarrierUnlock.UnlockTime = -1;
        playerBarrierUnlock.IsUnlocked = false;
        Singleton<cPlayer>.Instance.SetBarrierUnlockState(playerBarrierUnlock);
    }
    
    /// <summary>
    /// Pays the floored coin cost and stores an end time of now + unlockTime with IsUnlocked false.
    /// If the player cannot afford it, the method returns false and changes nothing.
    /// </summary>
    public bool StartUnlockingBarrier(double unlockCost, int unlockTime) {
        unlockCost = Math.Floor(unlockCost);
        if (unlockCost > Singleton<cPlayer>.Instance.GetTotalCoins()) {
            return false;
        }
        Singleton<cPlayer>.Instance.SubtractCoins(_currentContinentID, unlockCost);
        Singleton<cPlayer>.Instance.SetBarrierUnlockState(false, Singleton<cUtils>.Instance.GetSystemTimeNow() + unlockTime, _currentContinentID, _currentRegionID); // activate timer

        unlockBarrierPatchView.UpdateState(UnlockBarrierState.Active);
        return true;
    }

    /// <summary>
    /// Acts only while the barrier timer is still running and the player has enough super cash,
    /// which is priced from the seconds left. It sets the end time to now, so the barrier completes
    /// at once. Example of the bridge number: with 5 farms, (6 - 1) / 5 = 1.
    /// </summary>
    public void InstantlyUnlockBarrier() {
        int remainingUnlockTime = Singleton<cPlayer>.Instance.GetBarrierUnlockTime() - Singleton<cUtils>.Instance.GetSystemTimeNow();
        if (remainingUnlockTime > 0) {
            double superCashAmount = Singleton<cUtils>.Instance.GetSuperCashAmount(remainingUnlockTime);
            if (superCashAmount <= Singleton<cPlayer>.Instance.SuperCash) {
                Singleton<cPlayer>.Instance.SubtractSuperCash(superCashAmount);
                Singleton<cPlayer>.Instance.SetBarrierUnlockState(false, Singleton<cUtils>.Instance.GetSystemTimeNow(), _currentContinentID, _currentRegionID); // activate timer

                unlockBarrierPatchView.UpdateState(UnlockBarrierState.Complete);

                int numberOfFarmPatches = Singleton<cPlayer>.Instance.GetPlayerFarms(_currentContinentID, _currentRegionID).Count + 1;
                int bridgeNumber = (numberOfFarmPatches - 1) / 5;

                Singleton<cGameAnalytics>.Instance.SendGemsResourceSinkEvent((float)superCashAmount, "BridgeUnlock", "Bridge" + bridgeNumber);
            }
        }
    }
    
    /// <summary>
    /// Returns true as soon as the stored end time is at or before now, and switches the view to
    /// Complete at the same moment.
    /// </summary>
    public bool UnlockingBarrierCompleted() {
        if (Singleton<cPlayer>.Instance.GetBarrierUnlockTime() <= Singleton<cUtils>.Instance.GetSystemTimeNow()) {
            unlockBarrierPatchView.UpdateState(UnlockBarrierState.Complete);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Marks the barrier as unlocked, puts a spacer in the bridge slot, and prepares the buy slot
    /// for the next farm number. Bridge number example: with 10 farms, (11 - 1) / 5 = 2.
    /// </summary>
    public void RemoveBarrier() {
        unlockBarrierPatchView.RemoveBridge();
        mBarrierUnlock barrierUnlock = Singleton<cPlayer>.Instance.GetBarrierUnlock();
        barrierUnlock.UnlockTime = -1;
        barrierUnlock.IsUnlocked = true;
        Singleton<cPlayer>.Instance.SetBarrierUnlockState(barrierUnlock);
        AddEmptyPatch();

        int numberOfFarmPatches = Singleton<cPlayer>.Instance.GetPlayerFarms(_currentContinentID, _currentRegionID).Count + 1;
        double unlockCost = Singleton<cFarm>.Instance.GetFarmUnlockCost(_currentContinentID, _currentRegionID, numberOfFarmPatches);
        if (unlockFarmPatchView != null) {
            SetUnlockFarmButtonActive(true);
            unlockFarmPatchView.ResetForNextPatch(unlockCost);
        } else {
            unlockFarmPatchView = new vUnlockFarmPatch();
            unlockFarmPatchView.Open(unlockCost);
        }

        int bridgeNumber = (numberOfFarmPatches - 1) / 5;
      
        Singleton<cAnalytics>.Instance.SendEvent("UnlockBridge" + bridgeNumber);
		Singleton<cGameAnalytics>.Instance.SendDesignEvent("UnlockBridge" + bridgeNumber);
		
		Singleton<cAnalytics>.Instance.SendBridgeUnlockDeltaTimeEvent(bridgeNumber);
		Singleton<cGameAnalytics>.Instance.SendBridgeUnlockDeltaTimeEvent(bridgeNumber);
        Singleton<cAnalytics>.Instance.ResetBridgeUnlockDeltaTime();

        HCController.Instance().SendFacebookEvent("unlocked_unit", "UnlockBridge_" + bridgeNumber.ToString(), _currentRegionID.ToString(), string.Empty);
    }
    
    /// <summary>
    /// Nulls the reference after closing, so later unlock code creates a new view instead of
    /// reusing the closed one.
    /// </summary>
    public void RemoveUnlockPatch() {
        if (unlockFarmPatchView != null) {
            unlockFarmPatchView.Close();
            unlockFarmPatchView = null;
        }
    }

    /// <summary>
    /// The view is added to the list before Open, so its list index matches its position on the
    /// tractor's route.
    /// </summary>
    private void AddFarmPatch(mPlayerFarm playerFarm, bool shouldAnimate = false) {
        vFarmPatch farmPatch = new vFarmPatch();
        farmPatchViews.Add(farmPatch);
        farmPatch.Open(playerFarm, shouldAnimate);
    }

    /// <summary>
    /// Passing false for worldPositionStays makes the spacer take its local layout under the farm
    /// parent.
    /// </summary>
    public void AddEmptyPatch() {
        GameObject emptyPatchObj = Instantiate(Resources.Load("EmptyPatch", typeof(GameObject))) as GameObject;
        emptyPatchObj.transform.SetParent(Singleton<cGameplay>.Instance.GetFarmPatchParent(), false);
    }

    /// <summary>
    /// Called after each van delivery. The checks limit the arrow to a single farm still at level 1
    /// that has no arrow yet, so repeated deliveries do not stack arrows.
    /// </summary>
    public void AddFarmUpgradeTutorialArrow() {
        if (farmPatchViews.Count == 1 && farmPatchViews[0].playerFarmModel.Level == 1 && farmPatchViews[0].upgradeTutorialArrow == null) {
            farmPatchViews[0].AddUpgradeTutorialArrow();
            ContinentID savedContinentId = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
            RegionID savedRegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
            // for central america, idx 0
            if (savedContinentId == ContinentID.NorthAmerica && savedRegionID == RegionID.CentralAmerica && Singleton<cPlayer>.Instance.GetRegionPrestigeIndex(savedContinentId, savedRegionID) == 0) {
                Singleton<cHUD>.Instance.ShowTutorialStep(6, false, false, null);
            }
        }
    }

    public Transform GetFarmPatchParent() {
        return gameplayView.GetFarmPatchParent().transform;
    }

    /// <summary>
    /// Looks up the farm's stats by its number and current level.
    /// </summary>
    public mFarm GetMFarmObject(mPlayerFarm playerFarmObject) {
        return Singleton<cFarm>.Instance.GetFarmObject(playerFarmObject.FarmNumber, playerFarmObject.Level);
    }
    
    /// <summary>
    /// Clamps the number of levels so the farm never goes past kMaxFarmLevel. Example: level 98
    /// with a maximum of 100 and a request for 10 buys only 2. The cost is floored and checked
    /// against this continent's coins. The saved farm is addressed by index FarmNumber - 1.
    /// </summary>
    public bool UpgradeFarm(mPlayerFarm playerFarmModel, int upgradeLevels, double upgradeCostMultiplier) {
        if (playerFarmModel.Level + upgradeLevels > kGame.kMaxFarmLevel) {
            upgradeLevels = kGame.kMaxFarmLevel - playerFarmModel.Level;
        }
        double upgradeCost = Singleton<cFarm>.Instance.GetUpgradeCost(playerFarmModel.Level, upgradeLevels, playerFarmModel.FarmNumber, upgradeCostMultiplier);
        upgradeCost = Math.Floor(upgradeCost);

        if (Singleton<cPlayer>.Instance.GetTotalCoins(_currentContinentID) >= upgradeCost) {
            Singleton<cPlayer>.Instance.UpdatePlayerFarm(_currentContinentID, _currentRegionID, (playerFarmModel.FarmNumber - 1), upgradeLevels);
            Singleton<cPlayer>.Instance.SubtractCoins(_currentContinentID, upgradeCost);

            eMissionEvents.UpdateUpgradeFarmMission(playerFarmModel.FarmNumber, playerFarmModel.Level);

            return true;
        }
        // Whenever coins are short, a floater appears and the farm is left unchanged.
        Singleton<cCommonDialog>.Instance.ShowFloater("Not Enough Money!");
        return false;
    }

    /// <summary>
    /// Saves the given model at list index FarmNumber - 1 in the current region.
    /// </summary>
    public void UpdatePlayerFarm(mPlayerFarm playerFarmModel) {
        Singleton<cPlayer>.Instance.UpdatePlayerFarm(_currentContinentID, _currentRegionID, (playerFarmModel.FarmNumber - 1), playerFarmModel);
    }

    public void UpdateProgressiveUnlocks(int maxFarmPatchNumber, int farmPatchOneLevel) {
        HandleNewPatchInstalledUnlocks(maxFarmPatchNumber);
        HandleFirstPatchLevelUpUnlocks(farmPatchOneLevel);
    }

    /// <summary>
    /// Passes whether corn is unlocked along with the patch number, so the HUD can unlock buttons
    /// by both.
    /// </summary>
    public void HandleNewPatchInstalledUnlocks(int farmPatchNumber) {
        bool isCornUnlocked = IsCornUnlocked();

        Singleton<cHUD>.Instance.HandleHudUnlocks(farmPatchNumber, isCornUnlocked);
    }
    /// <summary>
    /// Farm 1's level controls the unlocks. Level 5 enables managers, the tractor and the first
    /// van; level 10 also enables tractor and van upgrades. Example: level 7 gets managers but not
    /// upgrades. AddTractor guards itself, so repeated calls do not duplicate the tractor.
    /// </summary>
    public void HandleFirstPatchLevelUpUnlocks(int farmLevel) {
        if (farmLevel >= 10) {
            EnableTractorAndMiniVanUpgrades();
        }
        if (farmLevel >= 5) {
            EnableManagers();

            AddTractor();
            if (!_isMiniVanAdded) {
                AddMiniVan();
            }
        }
    }

    /// <summary>
    /// Returns true as soon as either ID compares greater than zero or the region's prestige index
    /// is above 0. It returns false only when none of these holds.
    /// </summary>
    public bool IsCornUnlocked() {
        cPlayer playerInstance = Singleton<cPlayer>.Instance;
        if(playerInstance.CurrentSelectedContinentID > 0 || playerInstance.CurrentSelectedRegionID > 0 || playerInstance.GetRegionPrestigeIndex() > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing when there is no unlock-farm view, for example while a barrier view occupies
    /// the slot.
    /// </summary>
    public void SetUnlockFarmButtonActive(bool interactable) {
        if (unlockFarmPatchView != null) {
            unlockFarmPatchView.SetUnlockButtonActive(interactable);
        }
    }

    public void EnableManagers() {
        gameplayView.EnableTractorAndMiniVanManagers();
    }

    /// <summary>
    /// Shown only before corn unlocks and while the farm overview HUD button is still locked. The
    /// PMS event fires each time the arrow is shown.
    /// </summary>
    public void AddTutorialArrowForManagersInfoButton() {
       if (!IsCornUnlocked() && !Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.FarmOverview)) {
            PMSServerController.SharedInstance().SendEvent(PMSEventName.hudFarmOverviewAvailable, string.Empty); 
            Singleton<cHUD>.Instance.ShowHUDTutorialArrow(HudUnlockButtonType.FarmOverview);
        }
    }

    public void EnableTractorAndMiniVanUpgrades() {
        gameplayView.EnableTractorAndMiniVanUpgrades();
    }

    // Tractor Methods
    public void TractorButtonClicked() {

        // A tap starts a trip only when the tractor is idle and has no manager. Otherwise the tap
        // raises the work scale to 2, which shortens the loading waits until the next trip starts
        // from farm 0 and resets the scale to 1.
        if (!isTractorAnimating && !TractorHasManager) {
            isTractorAnimating = true;
            ManageTractorAnimation();

            PMSServerController.SharedInstance().SendEvent(PMSEventName.TapCollector, CurrentRegionID.ToString() + " - Lvl " + _playerTractor.Level);
        } else {
            SetTractorWorkScale(2f); //Apply tractor speed boost worth 2x
            Singleton<cAnimation>.Instance.PlayPunchAnimation(gameplayView.gameplayReferences.tractor, 0.15f, 0.3f);
        }
    }

    /// <summary>
    /// A ManagerID of -1 means no manager. The property also returns false before the tractor data
    /// is loaded.
    /// </summary>
    public bool TractorHasManager {
        get {
            if (_playerTractor != null && _playerTractor.ManagerID != -1) {
                return true;
            }
            return false;
        }
    }

    private void SetTractorWorkScale(float scale) {
        _tractorWorkScale = scale;
        gameplayView.SetTractorWorkScale(_tractorWorkScale);
    }

    /// <summary>
    /// Adds the view and starts the tractor once per Open. Every call also refreshes the manager
    /// portrait and boost icon, fetching the manager only if it is not cached. StartTractor loads
    /// _playerTractor, and that must happen before the ManagerID check below.
    /// </summary>
    public void AddTractor() {
        if (!isTractorAdded) {
            isTractorAdded = true;
            gameplayView.AddTractor();
            StartTractor();
        }
        if (_playerTractor.ManagerID != -1) {
            if (_playerTractorManager == null) {
                _playerTractorManager = Singleton<cManager>.Instance.GetManager(CurrentContinentID, CurrentRegionID, _playerTractor.ManagerID);
            }
            gameplayView.gameplayReferences.SetTractorManagerImage(_playerTractorManager.Rank, false);
            gameplayView.gameplayReferences.tractorManagerBoostImage.sprite = Singleton<cUtils>.Instance.GetManagerBoostSprite(ManagerType.Tractor, _playerTractorManager.BoostType);
            gameplayView.gameplayReferences.tractorManagerBoostImage.SetNativeSize();
        }
    }

    public void AddTractorTutorialArrow() {
        gameplayView.AddTractorTutorialArrow();
    }

    #region Tractor
    /// <summary>
    /// Index into farmPatchViews of the farm the current trip visits next.
    /// </summary>
    private int tractorFarmIndex = 0;
    /// <summary>
    /// Harvest loaded onto the tractor during the current trip. StartTractor moves it into
    /// _collectedHarvest.
    /// </summary>
    private double collectedAmount = 0;

    /// <summary>
    /// Set in TractorAnimationStepComplete and used up in LoadCartAfterDelay for the same farm.
    /// </summary>
    private double amountToLoad = 0;

    /// <summary>
    /// The pool of delivered harvest that vans draw from, and that GetCollectedHarvest reduces.
    /// </summary>
    private double _collectedHarvest = 0;

    /// <summary>
    /// On-screen distance for one farm step. It is doubled at every fifth farm to cross the bridge
    /// gap and replaced with -220 for the first farm.
    /// </summary>
    const float kDistanceToCover = -250;

    /// <param name="capacity">Capacity of the cart or tractor.</param>
    public double GetCollectedHarvest(double capacity) {
        // Takes the smaller of the capacity and the pool. Example: a pool of 50 with capacity 80
        // returns 50 and leaves 0; a pool of 200 returns 80 and leaves 120.
        double amountTaken = capacity;

        if (amountTaken > _collectedHarvest) {
            amountTaken = _collectedHarvest;
        }
        _collectedHarvest -= amountTaken;

        gameplayView.UpdateTractorHarvest(_collectedHarvest);

        return amountTaken;
    }

    public bool CanCollectHarvest() {
        return _collectedHarvest > 0;
    }

    /// <summary>
    /// Moves the finished trip's load into the pool, resets the trip state and reloads tractor
    /// stats. With a manager it starts the next trip right away; without one it waits idle for a
    /// tap, or sits in a reset pose while the tutorial is unfinished.
    /// </summary>
    public void StartTractor() {
        _collectedHarvest += collectedAmount;
        gameplayView.UpdateTractorHarvest(_collectedHarvest);

        tractorFarmIndex = 0;
        collectedAmount = 0;

        gameplayView.UpdateTractorCollectedAmount(collectedAmount);

        gameplayView.ManageTractorFillbar(false);

        UpdateTractorObject();

        if (_playerTractor.ManagerID != -1) {
            isTractorAnimating = true;
            ManageTractorAnimation();
        } else {
            if (Singleton<cMasterPrefs>.Instance.IsTutorialComplete) {
                gameplayView.PlayTractorIdleAnimation();
            } else {
                gameplayView.ResetTractorIdleState();
            }
        }
    }
    
    /// <summary>
    /// Clamps at kMaxTractorLevel like UpgradeFarm. The price includes the tractor manager's
    /// upgrade-cost factor and is floored. The tractor data and button are refreshed whether or not
    /// the purchase succeeds.
    /// </summary>
    public bool UpgradeTractorLevel(int upgradeLevel) {
        if (_tractor.Level + upgradeLevel > kGame.kMaxTractorLevel) {
            upgradeLevel = kGame.kMaxTractorLevel - _tractor.Level;
        }
        bool success = false;
        double upgradeCost = Singleton<cTractor>.Instance.GetUpgradeCost(_tractor.Level, upgradeLevel, _tractorUpgradeCostMultiplier);
        upgradeCost = Math.Floor(upgradeCost);
        if (upgradeCost <= Singleton<cPlayer>.Instance.GetTotalCoins(_currentContinentID)) {
            Singleton<cPlayer>.Instance.UpgradeTractorLevel(_currentContinentID, _currentRegionID, upgradeLevel);
            Singleton<cPlayer>.Instance.SubtractCoins(_currentContinentID, upgradeCost);
            success = true;
        } else {
            Singleton<cCommonDialog>.Instance.ShowFloater("Not Enough Money!");
            success = false;
        }

        UpdateTractorObject();

        return success;
    }

    /// <summary>
    /// Reloads saved tractor data and stats for its level. The upgrade button shows the price of
    /// one level without the manager discount.
    /// </summary>
    public void UpdateTractorObject() {
        _playerTractor = Singleton<cPlayer>.Instance.GetPlayerTractorObject(_currentContinentID, _currentRegionID);
        _tractor = Singleton<cTractor>.Instance.GetTractorObject(_playerTractor.Level);
        double upgradeCost = Singleton<cTractor>.Instance.GetUpgradeCost(_playerTractor.Level, 1);
        gameplayView.UpdateTractorUpgradeButton(_playerTractor.Level, upgradeCost);
    }


    
    /// <summary>
    /// Tap speed-up factor: 1 is normal and 2 follows a tap. It is set back to 1 at the start of
    /// each trip.
    /// </summary>
    float _tractorWorkScale = 1f;
    /// <summary>
    /// Picks the next leg. If farms remain and there is room left, the tractor drives to the next
    /// farm. Otherwise it drives back to unload. The first farm uses kFirstFarmDistance and a -220
    /// screen step; index 5, 10 and so on double both distances. Movement time is divided by the
    /// manager movement boost, so a boost of 2 halves it.
    /// </summary>
    public void ManageTractorAnimation() {
        gameplayView.UpdateTractorCollectedAmount(collectedAmount);
        gameplayView.ManageTractorFillbar(false);
        if (tractorFarmIndex < farmPatchViews.Count && collectedAmount < GetTractorLoadCapacity()) {
            double baseDistance = cTractor.kFarmDistance;
            float dist = kDistanceToCover;
            if (tractorFarmIndex == 0) {
                baseDistance = cTractor.kFirstFarmDistance;
                _tractorWorkScale = 1f;
            } else if (tractorFarmIndex % 5 == 0) {
                baseDistance *= 2;
                dist *= 2;
            }
            float movementTime = (float)Singleton<cTractor>.Instance.GetMovementTime(baseDistance, _tractor.MovementSpeed);
            if (tractorFarmIndex == 0) {
                dist = -220;
            }
            movementTime /= _tractorMovementBoost;
            gameplayView.PlayTractorAnimation(dist, movementTime, 0, false, _tractorWorkScale);
        } else if (tractorFarmIndex >= farmPatchViews.Count || collectedAmount >= GetTractorLoadCapacity()) {
            double dist = Singleton<cTractor>.Instance.GetDistance(tractorFarmIndex);
            float movementTime = (float)Singleton<cTractor>.Instance.GetMovementTime(dist, _tractor.MovementSpeed);
            float loadingTime = (float)(collectedAmount / _tractor.LoadingSpeed);

            movementTime /= _tractorMovementBoost;
            loadingTime /= _tractorLoadingBoost;

            gameplayView.PlayTractorAnimation(-440, movementTime, loadingTime, true, _tractorWorkScale);
        }
        gameplayView.SetTractorWorkScale(_tractorWorkScale);
    }

    /// <summary>
    /// Loads as much of the farm's cart as fits. Example: capacity 100, already loaded 70, cart
    /// holds 50, so 30 is loaded. The duration is the amount divided by LoadingSpeed and then by
    /// the loading boost. The coroutine then applies the tap scale.
    /// </summary>
    public void TractorAnimationStepComplete() {
        gameplayView.ManageTractorFillbar(true);
        double collectedAmountOnCart = farmPatchViews[tractorFarmIndex].CartHarvestValue;
        double remainingCapacity = GetTractorLoadCapacity() - collectedAmount;
        amountToLoad = collectedAmountOnCart;
        if (remainingCapacity < collectedAmountOnCart) {
            amountToLoad = remainingCapacity;
        }
        float loadDuration = (float)(amountToLoad / _tractor.LoadingSpeed);
        loadDuration /= _tractorLoadingBoost;

        gameplayView.FillTractorFillbar(loadDuration);

        StartCoroutine(LoadCartAfterDelay(loadDuration));
    }

    /// <summary>
    /// A LoadExpansion manager raises this factor, and the tractor's capacity is multiplied by it.
    /// </summary>
    double _tractorLoadExpansionBoost = 1f;
    private double GetTractorLoadCapacity() {
        return _tractor.Load * _tractorLoadExpansionBoost;
    }

    /// <summary>
    /// The wait is divided by the work scale read when the wait starts, so a 2x tap halves a wait
    /// of 4 s to 2 s. After the wait, the load moves from the farm's cart to the tractor and the
    /// next leg is chosen.
    /// </summary>
    public IEnumerator LoadCartAfterDelay(float seconds) {
        yield return new WaitForSeconds(seconds / _tractorWorkScale);

        collectedAmount += amountToLoad;
        farmPatchViews[tractorFarmIndex].CollectCartHarvest(amountToLoad);
        tractorFarmIndex++;

        ManageTractorAnimation();
    }

    /// <summary>
    /// The first finished trip adds the first van, shifted -65 in x, together with its arrow and
    /// tutorial step 5. Clearing isTractorAnimating before StartTractor lets a managed tractor loop
    /// right away.
    /// </summary>
    public void TractorAnimationCycleComplete() {
        if (!_isMiniVanAdded) {
            AddMiniVan(new Vector3(-65, 0, 0));
            gameplayView.gameplayReferences.miniVanButtonExtension.gameObject.SetActive(true);
            AddMiniVanTutorialArrow();
            ContinentID savedContinentId = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
            RegionID savedRegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
            // for central america, idx 0
            if (savedContinentId == ContinentID.NorthAmerica && savedRegionID == RegionID.CentralAmerica && Singleton<cPlayer>.Instance.GetRegionPrestigeIndex(savedContinentId, savedRegionID) == 0) {
                Singleton<cHUD>.Instance.ShowTutorialStep(5, false, false, null);
            }
        }
        if (_playerTractor.ManagerID == -1) {
            gameplayView.StopTractorDustParticles();
        }
        isTractorAnimating = false;
        StartTractor();
    }

    public void AdjustTractorClickArea() {
        gameplayView.AdjustTractorClickArea(farmPatchViews.Count);
    }
    #endregion

    /// <summary>
    /// Saves the assignment through cManager, reloads the manager, and mirrors its ID into the
    /// tractor data and cPlayer. Because ManagerID is now set, StartTractor runs trips on its own.
    /// Boost factors are cleared first and then rebuilt from the manager's saved times.
    /// </summary>
    public void AssignTractorManager(mPlayerManager tractorManager) {
        Singleton<cManager>.Instance.AssignManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, tractorManager.ID);
        _playerTractorManager = Singleton<cManager>.Instance.GetManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, tractorManager.ID);
        _playerTractor.ManagerID = _playerTractorManager.ID;
        Singleton<cPlayer>.Instance.AssignTractorManager(CurrentContinentID, CurrentRegionID, _playerTractor.ManagerID);
        gameplayView.gameplayReferences.SetTractorManagerImage(_playerTractorManager.Rank, false);
        gameplayView.gameplayReferences.tractorManagerBoostImage.sprite = Singleton<cUtils>.Instance.GetManagerBoostSprite(ManagerType.Tractor, _playerTractorManager.BoostType);
        gameplayView.gameplayReferences.tractorManagerBoostImage.SetNativeSize();

        if (!isTractorAnimating) {
            StartTractor();
        }
        ResetBoostFactors(ManagerType.Tractor);
        UpdateManagerStateBoost(_playerTractorManager);
    }
    /// <summary>
    /// Requires a tractor manager to be assigned. It stamps BoostTime with the current time and
    /// saves the manager before unassigning it, then clears the factors and hides the boost
    /// elements.
    /// </summary>
    public void UnassignTractorManager(bool shouldUpdateImage = false) {
        _playerTractorManager.BoostTime = Singleton<cUtils>.Instance.GetSystemTimeNow();
        Singleton<cManager>.Instance.UpdateManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, _playerTractorManager);
        Singleton<cManager>.Instance.UnassignManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, _playerTractorManager.ID);
        _playerTractorManager = null;
        _playerTractor.ManagerID = -1;
        Singleton<cPlayer>.Instance.UnassignTractorManager(CurrentContinentID, CurrentRegionID);
        if (shouldUpdateImage) {
            gameplayView.gameplayReferences.SetTractorManagerImage(ManagerRank.Junior, true);
        }
        ResetBoostFactors(ManagerType.Tractor);
        gameplayView.DisableAllBoostElements(ManagerType.Tractor);
    }

    #region MiniVan Methods
    public bool MiniVanHasManager {
        get {
            if (_playerMiniVan != null && _playerMiniVan.ManagerID != -1) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// The event is sent only when the tap launched the vans, not when it only sped them up.
    /// </summary>
    public void MiniVanButtonClicked() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);

        if (StartMiniVan()) {
            PMSServerController.SharedInstance().SendEvent(PMSEventName.TapShipping, CurrentRegionID.ToString() + " - Lvl " + _miniVan.Level);
        }
    }

    #region MiniVan
    /// <summary>
    /// Each idle van without a manager starts its trip at its list index; every other van gets the
    /// 2x effect instead. Returns false if any van was sped up. Example: of 3 vans, one is already
    /// moving, so it gets 2x, the other two start, and the method returns false.
    /// </summary>
    public bool StartMiniVan() {
        RemoveMiniVanTutorialArrow();
        Singleton<cHUD>.Instance.RemoveTutorialStep(5);
        bool startedByTap = true;

        for (int i = 0; i < miniVansList.Count; i++) {
            if (_playerMiniVan.ManagerID == -1  && !miniVansList[i].isAnimating ) {
                miniVansList[i].PlayForwardAnimation(i);
            } else {
                miniVansList[i].SetWorkScale(2f);
                miniVansList[i].Apply2xEffect();
                startedByTap = false;
            }
        }
        return startedByTap;
    }

    /// <summary>
    /// A managed idle van starts a trip at its sibling index. An unmanaged idle van plays its idle
    /// animation, given the current list count. A van already moving is left alone.
    /// </summary>
    public void StartMiniVan(MiniVan miniVan) {
        if (_playerMiniVan.ManagerID != -1 && !miniVan.isAnimating) {
            RemoveMiniVanTutorialArrow();
            miniVan.HasManager = true;
            miniVan.PlayForwardAnimation(miniVan.transform.GetSiblingIndex());
        } else if (!miniVan.isAnimating){
            miniVan.PlayIdleAnimation(miniVansList.Count);
        }
    }
    #endregion

    /// <summary>
    /// Clamps at kMaxMiniVanLevel and applies the van manager's cost factor like the tractor
    /// upgrade. After a successful purchase, ManageMiniVans adds any extra vans the new level
    /// provides.
    /// </summary>
    public bool UpgradeMiniVanLevel(int upgradeLevel) {
        if (_miniVan.Level + upgradeLevel > kGame.kMaxMiniVanLevel) {
            upgradeLevel = kGame.kMaxMiniVanLevel - _miniVan.Level;
        }
        bool success = false;
        double upgradeCost = Singleton<cMiniVan>.Instance.GetUpgradeCost(_miniVan.Level, upgradeLevel, _minivanUpgradeCostMultiplier);
        upgradeCost = Math.Floor(upgradeCost);
        if (upgradeCost <= Singleton<cPlayer>.Instance.GetTotalCoins(_currentContinentID)) {
            Singleton<cPlayer>.Instance.UpgradeMiniVanLevel(_currentContinentID, _currentRegionID, upgradeLevel);
            Singleton<cPlayer>.Instance.SubtractCoins(_currentContinentID, upgradeCost);

            ManageMiniVans();

            success = true;
        } else {
            success = false;
            Singleton<cCommonDialog>.Instance.ShowFloater("Not Enough Money!");
        }
        return success;
    }

    /// <summary>
    /// Reloads saved van data and pushes the new stats into every existing van. It also refreshes
    /// the manager portrait, fetching the manager only if it is not cached.
    /// </summary>
    public void UpdateMiniVanObject() {
        _playerMiniVan = Singleton<cPlayer>.Instance.GetPlayerMiniVanObject(_currentContinentID, _currentRegionID);
        _miniVan = Singleton<cMiniVan>.Instance.GetMiniVanObject(_playerMiniVan.Level);
        for (int i = 0; i < miniVansList.Count; i++) {
            miniVansList[i].MiniVanObject = _miniVan;
        }
        double upgradeCost = Singleton<cMiniVan>.Instance.GetUpgradeCost(_playerMiniVan.Level, 1);
        gameplayView.UpdateMiniVanUpgradeButton(_playerMiniVan.Level, upgradeCost);

        if (_playerMiniVan.ManagerID != -1) {
            if (_playerMiniVanManager == null) {
                _playerMiniVanManager = Singleton<cManager>.Instance.GetManager(_currentContinentID, _currentRegionID, _playerMiniVan.ManagerID);
            }
            gameplayView.gameplayReferences.SetMiniVanManagerImage(_playerMiniVanManager.Rank, false);
            gameplayView.gameplayReferences.minivanManagerBoostImage.sprite = Singleton<cUtils>.Instance.GetManagerBoostSprite(ManagerType.MiniVan, _playerMiniVanManager.BoostType);
            gameplayView.gameplayReferences.minivanManagerBoostImage.SetNativeSize();
        }
    }

    /// <summary>
    /// Adds vans to reach the level's TransportersCount. Example: 3 allowed with 1 present adds 2.
    /// A zero or negative difference adds none, and vans are never removed here.
    /// </summary>
    public void ManageMiniVans() {
        UpdateMiniVanObject();
        int difference = _miniVan.TransportersCount - miniVansList.Count;
        if (farmPatchViews.Count > 0) {
            for (int i = 0; i < difference; i++) {
                AddMiniVan();
            }
        }
    }

    /// <summary>
    /// The van takes its position slot from the list count before it is added. It copies the first
    /// van's boost factors so it shares any active manager boost. StartMiniVan runs before the add,
    /// so its idle index is that earlier count.
    /// </summary>
    public void AddMiniVan(Vector3 offset = new Vector3()) {
        _isMiniVanAdded = true;
        MiniVan miniVanView = gameplayView.AddMiniVan();
        miniVanView.MiniVanObject = _miniVan;
        StartMiniVan(miniVanView);
        miniVanView.SetPositionOffset(miniVansList.Count);
        miniVanView.transform.localPosition += offset;
        if (miniVansList.Count > 0) {
            MiniVan firstVan = miniVansList[0];
            miniVanView.WalkingSpeed = firstVan.WalkingSpeed;
            miniVanView.LoadingSpeed = firstVan.LoadingSpeed;
            miniVanView.LoadExtension = firstVan.LoadExtension;
        }
        miniVansList.Add(miniVanView);
    }

    /// <summary>
    /// Attaches the arrow 80 units above the first van. At least one van must exist.
    /// </summary>
    public void AddMiniVanTutorialArrow() {
        miniVanTutorialArrow = Instantiate(Resources.Load("TutorialArrow", typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity, miniVansList[0].transform);
        RectTransform rt = miniVanTutorialArrow.GetComponent<RectTransform>();
        rt.localPosition = Vector3.zero;
        rt.anchoredPosition = Vector2.up * 80f;

        Singleton<cAnimation>.Instance.PlayTutorialArrowAnimation(rt);
    }

    /// <summary>
    /// A destroyed Unity object compares equal to null, so a second call after Destroy skips it.
    /// </summary>
    public void RemoveMiniVanTutorialArrow() {
        if (miniVanTutorialArrow != null) {
            Destroy(miniVanTutorialArrow);
        }
    }

    public void HarvestCollectedByMiniVan(double harvestCollected) {
        // Coins added are harvest times BoostMultiplier. Example: 500 with a multiplier of 2 adds
        // 1000, and the same 1000 is reported to PMS.
        Singleton<cPlayer>.Instance.AddCoins(_currentContinentID, harvestCollected * BoostMultiplier);
        PMSServerController.SharedInstance().SendEvent(PMSEventName.collectionComplete, Singleton<cUtils>.Instance.GetUICurrency(harvestCollected * BoostMultiplier));
        AddFarmUpgradeTutorialArrow();
    }

    /// <summary>
    /// Saves the assignment, flags every van as managed and starts each idle van. It then clears
    /// and reapplies van boost factors from the manager's saved times.
    /// </summary>
    public void AssignMiniVanManager(mPlayerManager miniVanManager) {
        Singleton<cManager>.Instance.AssignManager(CurrentContinentID, CurrentRegionID, miniVanManager.ID);
        _playerMiniVanManager = Singleton<cManager>.Instance.GetManager(CurrentContinentID, CurrentRegionID, miniVanManager.ID);
        _playerMiniVan.ManagerID = _playerMiniVanManager.ID;
        Singleton<cPlayer>.Instance.AssignMiniVanManager(CurrentContinentID, CurrentRegionID, _playerMiniVan.ManagerID);
        gameplayView.gameplayReferences.SetMiniVanManagerImage(_playerMiniVanManager.Rank, false);
        gameplayView.gameplayReferences.minivanManagerBoostImage.sprite = Singleton<cUtils>.Instance.GetManagerBoostSprite(ManagerType.MiniVan, _playerMiniVanManager.BoostType);
        gameplayView.gameplayReferences.minivanManagerBoostImage.SetNativeSize();

        for (int i = 0; i < miniVansList.Count; i++) {
            miniVansList[i].HasManager = true;
            StartMiniVan(miniVansList[i]);
        }
        gameplayView.SetMinivanButtonState(true);
        ResetBoostFactors(ManagerType.MiniVan);

        UpdateManagerStateBoost(_playerMiniVanManager);
    }

    /// <summary>
    /// Requires a van manager to be assigned. It clears the manager flag on every van, then resets
    /// van boost factors to 1 and hides their boost UI.
    /// </summary>
    public void UnassignMiniVanManager(bool shouldUpdateImage = false) {
        Singleton<cManager>.Instance.UnassignManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, _playerMiniVanManager.ID);
        _playerMiniVanManager = null;
        _playerMiniVan.ManagerID = -1;
        for (int i = 0; i < miniVansList.Count; i++) {
            miniVansList[i].HasManager = false;
        }
        Singleton<cPlayer>.Instance.UnassignMiniVanManager(CurrentContinentID, CurrentRegionID);
        if (shouldUpdateImage) {
            gameplayView.gameplayReferences.SetMiniVanManagerImage(ManagerRank.Junior, true);
        }
        gameplayView.SetMinivanButtonState(false);
        ResetBoostFactors(ManagerType.MiniVan);
        gameplayView.DisableAllBoostElements(ManagerType.MiniVan);
    }
    #endregion

    /// <summary>
    /// Set by ApplyManagerBoostEffect and reset to 1 by ResetBoostFactors. Upgrade multipliers
    /// below 1 act as discounts; the boost fields divide travel and loading times.
    /// </summary>
    double _minivanUpgradeCostMultiplier = 1f;
    float _tractorMovementBoost = 1f;
    float _tractorLoadingBoost = 1f;

    double _tractorUpgradeCostMultiplier = 1f;

    public double GetMinivanUpgradeBoostMultiplier() {
        return _minivanUpgradeCostMultiplier;
    }

    public double GetTractorUpgradeBoostMultiplier() {
        return _tractorUpgradeCostMultiplier;
    }
    /// <summary>
    /// Recreated empty on each Open. Index 0 is the van the tutorial arrow and copied boost factors
    /// come from.
    /// </summary>
    public List<MiniVan> miniVansList;

    /// <summary>
    /// Starts boosts on the tractor, van and every farm manager regardless of cooldown, restarting
    /// their timers from now.
    /// </summary>
    public void ForceActivateAllManagersBoosts() {
        if (PlayerTractorManager != null) {
            ApplyManagerBoost(PlayerTractorManager);
            PlayBoostAnimation(ManagerType.Tractor);
        }

        if (PlayerMiniVanManager != null) {
            ApplyManagerBoost(PlayerMiniVanManager);
            PlayBoostAnimation(ManagerType.MiniVan);
        }
        UpdateManagerStateBoost();

        foreach (vFarmPatch view in farmPatchViews) {
            if (view.playerManager != null) {
                ApplyManagerBoost(view.playerManager);
                view.UpdateManagerBoost();
                view.PlayBoostAnimation();
            }
        }
    }

    /// <summary>
    /// Same as the forced version, but skips any manager whose cooldown (RemainingReadyTime) has
    /// not reached zero.
    /// </summary>
    public void ActivateAllManagersBoosts() {
        if (PlayerTractorManager != null) {
            if (PlayerTractorManager.RemainingReadyTime <= 0) {
                ApplyManagerBoost(PlayerTractorManager);
                PlayBoostAnimation(ManagerType.Tractor);
            }
        }

        if (PlayerMiniVanManager != null) {
            if (PlayerMiniVanManager.RemainingReadyTime <= 0) {
                ApplyManagerBoost(PlayerMiniVanManager);
                PlayBoostAnimation(ManagerType.MiniVan);
            }
        }
        UpdateManagerStateBoost();

        foreach (vFarmPatch view in farmPatchViews) {
            if (view.playerManager != null) {
                if (view.playerManager.RemainingReadyTime <= 0) {
                    ApplyManagerBoost(view.playerManager);
                    view.UpdateManagerBoost();
                    view.PlayBoostAnimation();
                }
            }
        }
    }


    /// <summary>
    /// Runs each second while the screen is open. Only the tractor and van managers advance here.
    /// </summary>
    private void OnTimerTick() {
        UpdateManagerBoostOnTick(_playerTractorManager);
        UpdateManagerBoostOnTick(_playerMiniVanManager);
    }

    /// <summary>
    /// Makes at most one state change per tick. When the boost runs out, Boosting becomes Waiting
    /// and the factors reset; when the cooldown ends, Waiting becomes Ready. The timer text
    /// refreshes on every tick.
    /// </summary>
    private void UpdateManagerBoostOnTick(mPlayerManager playerManager) {
        if (playerManager == null) {
            return;
        }
        if (playerManager.CurrentState == ManagerBoostState.Boosting && playerManager.RemainingBoostTime <= 0) {
            playerManager.CurrentState = ManagerBoostState.Waiting;
            ResetBoostFactors(playerManager.Type);
            gameplayView.ApplyManagerBoostWaitingEffect(playerManager.Type);
        } else if (playerManager.CurrentState == ManagerBoostState.Waiting && playerManager.RemainingReadyTime <= 0) {
            playerManager.CurrentState = ManagerBoostState.Ready;
            gameplayView.ApplyManagerBoostReadyEffect(playerManager.Type);
        }
        gameplayView.UpdateBoostTimerText(playerManager);
    }

    public void UpdateManagerStateBoost() {
        UpdateManagerStateBoost(_playerMiniVanManager);
        UpdateManagerStateBoost(_playerTractorManager);
    }

    /// <summary>
    /// Works out the state from the saved times rather than the previous state, so it is correct
    /// after loading or reassigning. Only the Boosting case reapplies factors. A null manager is
    /// logged and skipped.
    /// </summary>
    public void UpdateManagerStateBoost(mPlayerManager playerManager) {
        if(playerManager == null) {
            PrettyLogger.Log("Player Manager is <color=red>null!</color>", LogColor.Cyan);
            return;
        }

        if (playerManager.RemainingBoostTime > 0) {
            playerManager.CurrentState = ManagerBoostState.Boosting;
            gameplayView.ApplyManagerBoostActiveEffect(playerManager.Type, playerManager.Rank);
            ApplyManagerBoostEffect(playerManager);
        } else if (playerManager.RemainingReadyTime > 0) {
            playerManager.CurrentState = ManagerBoostState.Waiting;
            gameplayView.ApplyManagerBoostWaitingEffect(playerManager.Type);
        } else {
            playerManager.CurrentState = ManagerBoostState.Ready;
            gameplayView.ApplyManagerBoostReadyEffect(playerManager.Type);
        }
        gameplayView.UpdateBoostTimerText(playerManager);
    }

    public void PlayBoostAnimation(ManagerType type) {
        gameplayView.PlayBoostAnimation(type);
    }

    /// <summary>
    /// Resets the tractor fields or every van's factors to 1. Other manager types are not handled
    /// here.
    /// </summary>
    private void ResetBoostFactors(ManagerType type) {
        if (type == ManagerType.Tractor) {
            _tractorMovementBoost = 1;
            _tractorLoadingBoost = 1;

            _tractorUpgradeCostMultiplier = 1;
            _tractorLoadExpansionBoost = 1;
        } else if (type == ManagerType.MiniVan) {
            for (int i = 0; i < miniVansList.Count; i++) {
                miniVansList[i].WalkingSpeed = 1;
                miniVansList[i].LoadExtension = 1;
                miniVansList[i].LoadingSpeed = 1;
            }
            _minivanUpgradeCostMultiplier = 1;
        }
    }

    public void ActivateManagerBoost(mPlayerManager playerManager) {
    }

    /// <summary>
    /// The boost lasts boostTime from now, and the cooldown ends readyTime after the boost ends.
    /// Example: now 1000, boost 60, ready 300 gives BoostTime 1060 and ReadyTime 1360.
    /// </summary>
    public void ApplyManagerBoost(mPlayerManager playerManager) {
        int readyTime = Singleton<cManager>.Instance.GetManagerBoostReadyTime(playerManager.Type, playerManager.Rank);
        int boostTime = Singleton<cManager>.Instance.GetManagerBoostTime(playerManager.Type, playerManager.Rank);
        playerManager.ReadyTime = Singleton<cUtils>.Instance.GetSystemTimeNow() + readyTime + boostTime;
        playerManager.BoostTime = Singleton<cUtils>.Instance.GetSystemTimeNow() + boostTime;
        Singleton<cManager>.Instance.UpdateManager(playerManager.ContinentsID, playerManager.RegionID, playerManager);
        ApplyManagerBoostEffect(playerManager);
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.HireManager);
        eMissionEvents.UpdateApplyManagerBoostsMission(1);
    }

    /// <summary>
    /// An UpgradeCost factor is a percentage off. Example: factor 20 gives (100 - 20) * 0.01 = 0.8
    /// of the price. Any manager that is neither van nor tractor is treated as a farm manager and
    /// found by ID; every boost type on that path other than movement and working speed goes to
    /// SetUpgradeCostFactor with the raw factor.
    /// </summary>
    public void ApplyManagerBoostEffect(mPlayerManager playerManager) {
        float boostFactor = Singleton<cManager>.Instance.GetManagerBoostFactor(playerManager.Type, playerManager.Rank, playerManager.BoostType);
        if (playerManager.Type == ManagerType.MiniVan) {
            if (playerManager.BoostType == ManagerBoostType.MovementSpeed) {
                for (int i = 0; i < miniVansList.Count; i++) {
                    miniVansList[i].WalkingSpeed = boostFactor;
                }
            } else if (playerManager.BoostType == ManagerBoostType.WorkingSpeed) {
                for (int i = 0; i < miniVansList.Count; i++) {
                    miniVansList[i].LoadingSpeed = boostFactor;
                }
            } else if (playerManager.BoostType == ManagerBoostType.LoadExpansion) {
                for (int i = 0; i < miniVansList.Count; i++) {
                    miniVansList[i].LoadExtension = boostFactor;
                }
            } else if(playerManager.BoostType == ManagerBoostType.UpgradeCost) {
                _minivanUpgradeCostMultiplier = (100 - boostFactor) * 0.01;
            }
        } else if (playerManager.Type == ManagerType.Tractor) {
            if (playerManager.BoostType == ManagerBoostType.MovementSpeed) {
                _tractorMovementBoost = boostFactor;
            } else if (playerManager.BoostType == ManagerBoostType.WorkingSpeed) {
                _tractorLoadingBoost = boostFactor;
            } else if (playerManager.BoostType == ManagerBoostType.LoadExpansion) {
                _tractorLoadExpansionBoost = boostFactor;
            } else if (playerManager.BoostType == ManagerBoostType.UpgradeCost) {
                _tractorUpgradeCostMultiplier = (100 - boostFactor) * 0.01;
            }
        } else {
            vFarmPatch farmPatchView = GetFarmPatchWithManagerID(playerManager.ID);
            if (playerManager.BoostType == ManagerBoostType.MovementSpeed) {
                farmPatchView.SetMovementSpeed(boostFactor);
            } else if (playerManager.BoostType == ManagerBoostType.WorkingSpeed) {
                farmPatchView.SetWorkingSpeed(boostFactor);
            } else {
                farmPatchView.SetUpgradeCostFactor(boostFactor);
            }
        }
    }

    /// <summary>
    /// Any rank that is not listed falls back to the Junior color.
    /// </summary>
    public Color GetManagerBoostGlowColor(ManagerRank rank) {
        Color glowColor;
        switch (rank) {
            case ManagerRank.Executive:
                glowColor = kGame.kExectiveManagerGlowColor;
                break;
            case ManagerRank.Senior:
                glowColor = kGame.kSeniorManagerGlowColor;
                break;
            case ManagerRank.Junior:
                glowColor = kGame.kJuniorManagerGlowColor;
                break;
            default:
                glowColor = kGame.kJuniorManagerGlowColor;
                break;
        }
        return glowColor;
    }

    /// <summary>
    /// Returns the first farm view whose manager has this ID, or null if none does.
    /// </summary>
    public vFarmPatch GetFarmPatchWithManagerID(int managerID) {
        for (int i = 0; i < farmPatchViews.Count; i++) {
            if (farmPatchViews[i].playerManager != null && farmPatchViews[i].playerManager.ID == managerID) {
                return farmPatchViews[i];
            }
        }
        return null;
    }

    #region cPremiumManager
    /// <summary>
    /// InstantCash pays idle cash multiplied by boost.Time at once. Any other boost type is saved
    /// through cPlayer, and SetPlayerBoost reloads it to restart the HUD timer.
    /// </summary>
    public void ApplyPremiumBoost(mPremiumBoost boost) {
        if (boost.Type == BoostType.InstantCash) {
            double amount = Singleton<cPlayer>.Instance.GetIdleCash() * boost.Time;
            Singleton<cHUD>.Instance.AnimateReward(amount, RewardType.Cash);
            Singleton<cMasterPrefs>.Instance.CoinsPurchaseCount++;
        } else {
            Singleton<cPlayer>.Instance.ApplyPremiumBoost(boost);
            SetPlayerBoost();

            Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.BoostUsed);
        }
    }
    #endregion

    /// <summary>
    /// The barrier's ad reward is granted in OnVideoAdComplete, which receives the ad's result
    /// code.
    /// </summary>
    public void WatchAdButtonClicked() {
        Singleton<cAds>.Instance.ShowAd(OnVideoAdComplete);
		
		Singleton<cAnalytics>.Instance.SendEvent("AdPlacement", "Barrier");
		Singleton<cGameAnalytics>.Instance.SendDesignEvent("AdPlacement", "Barrier");
    }
    public void OnVideoAdComplete(int adComplete) {
        // 0 means ad complete

        if (adComplete == 0) {
            // Reduces the saved end time, then sets the barrier view to Active or Complete
            // depending on whether any time is left.
            Singleton<cPlayer>.Instance.ReduceBarrierUnlockTime(1800); // Reduce 30 minutes
            int remainingUnlockTime = Singleton<cPlayer>.Instance.GetBarrierUnlockTime() - Singleton<cUtils>.Instance.GetSystemTimeNow();
            if (remainingUnlockTime > 0) {
                unlockBarrierPatchView.UpdateState(UnlockBarrierState.Active);
            } else {
                unlockBarrierPatchView.UpdateState(UnlockBarrierState.Complete);
            }
        } else {
            Debug.Log("User Cancel or Press Ads skip");
        }
    }

    public void ShowNoEnoughSuperCash() {
        PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenNotEnoughGems, string.Empty);
        Singleton<cCommonDialog>.Instance.ShowCommonDialog("Not Enough Gems", "You don't have enough Gems for that.", null, "Go To Shop", null, GotoShopButtonClicked);
    }

    public void GotoShopButtonClicked() {
        Singleton<cHUD>.Instance.CashStoreBtnClicked();
    }

    /// <summary>
    /// The shop dialog is offered only after the Market HUD button is unlocked; before that a plain
    /// floater is shown.
    /// </summary>
    public void ShowNoEnoughCoins() {
        if (Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.Market)) {
            PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenNotEnoughCoins, string.Empty);
            Singleton<cCommonDialog>.Instance.ShowCommonDialog("Not Enough Coins", "You don't have enough coins for that.", null, "Go To Shop", null, GotoCoinShopButtonClicked);
        } else {
            Singleton<cCommonDialog>.Instance.ShowFloater("Not Enough Coins!");
        }
    }

    public void GotoCoinShopButtonClicked() {
        Singleton<cHUD>.Instance.CashStoreBtnClicked();
    }

    #region cPremiumManager
    /// <summary>
    /// Loads the region boost and hides the boost HUD. If time remains, it removes and then adds
    /// the tick handler, which keeps a single subscription however often this runs. Otherwise it
    /// stores a fresh boost. RemainingBoostTime includes the premium minimum, so that alone can
    /// keep the HUD shown.
    /// </summary>
    public void SetPlayerBoost() {
        _playerBoost = Singleton<cMasterPrefs>.Instance.LoadBoost(_currentContinentID, _currentRegionID);
        Singleton<cHUD>.Instance.ManageBoostObjects(false);
        if (RemainingBoostTime > 0) {
            cUtils.OnEverySecond -= UpdateRemainingTime;
            cUtils.OnEverySecond += UpdateRemainingTime;
            Singleton<cHUD>.Instance.UpdateBoostFactor(BoostMultiplier);
            Singleton<cHUD>.Instance.UpdateBoostTime(RemainingBoostTime);
            Singleton<cHUD>.Instance.UpdateIdleCash();
            Singleton<cHUD>.Instance.ManageBoostObjects(true);
        } else {
            _playerBoost = new mPlayerBoost();
            Singleton<cMasterPrefs>.Instance.SaveBoost(_playerBoost);
        }
    }

    /// <summary>
    /// Updates the countdown each second. Once the time is used up, it unsubscribes itself and
    /// hides the boost HUD.
    /// </summary>
    private void UpdateRemainingTime() {
        if (RemainingBoostTime > 0) {
            Singleton<cHUD>.Instance.UpdateBoostTime(RemainingBoostTime);
            
        } else {
            cUtils.OnEverySecond -= UpdateRemainingTime;
            Singleton<cHUD>.Instance.ManageBoostObjects(false);
        }
    }
    #endregion

    /// <summary>
    /// Fires for farm numbers ending in 3 (3, 13, 23, …), only if rating was not completed and the
    /// dialog has been shown fewer than 5 times. The dialog opens after 1.5 s.
    /// </summary>
    public void CheckforRateUs(int farmNumber) {
        if ((farmNumber % 10) == 3 && !Singleton<cMasterPrefs>.Instance.IsRateUsComplete && Singleton<cMasterPrefs>.Instance.CurrentRateUsShowCount < 5) {
            StartCoroutine(ShowRateUsDialog());
        }
    }

    public IEnumerator ShowRateUsDialog() {
        yield return new WaitForSeconds(1.5f);
        Singleton<cRateus>.Instance.Open();
    }

    public void ShakeWorld(float delay = 0) {
        gameplayView.ShakeWorld(delay);
    }

    public void ShakeWorld(int intensity, float time, float delay = 0) {
        gameplayView.ShakeWorld(intensity, time, delay);
    }

    public void SpawnBird() {
        gameplayView.SpawnBird();
    }

    /// <summary>
    /// The position argument is not used. A bird tap shows the video reward view and counts toward
    /// the bird mission.
    /// </summary>
    public void GiveBirdKillReward(Vector3 position) {
        Singleton<cVideoAds>.Instance.ShowVideoAdView(VideoRewardType.OnlyVideoReward);
        eMissionEvents.UpdateBirdTapMission(1);
    }

    public void GameplayScrollUpBtnClicked() {
        gameplayView.ScrollGameplay(0);
    }

    /// <summary>
    /// Scrolling down jumps to the full scrollable amount; scrolling up goes to 0.
    /// </summary>
    public void GameplayScrollDownBtnClicked() {
        gameplayView.ScrollGameplay(GetGameplayScrollableAmount());
    }

    /// <summary>
    /// Hides both arrows when the content is shorter than the minimum and the position is within
    /// it. Otherwise the up arrow shows past the button threshold or one offset beyond the end, and
    /// the down arrow shows when at least one offset remains below.
    /// </summary>
    public void OnGameplayScroll(Vector2 value) {
        float scrollableAmount = GetGameplayScrollableAmount();
        if (scrollableAmount < kGame.kMinGameplayScrollableValue && value.y < scrollableAmount) {
            HideGameplayScrollArrows();
        } else {
            float upValue = value.y - scrollableAmount;
            bool upButtonActive = value.y >= kGame.kMinGameplayButtonValue || upValue >= kGame.kGameplayRegionScrollOffset;
            float downValue = scrollableAmount - value.y;
            bool downButtonActive = downValue >= kGame.kGameplayRegionScrollOffset;
            ShowGameplayScrollArrows(upButtonActive, downButtonActive);
        }
    }

    private void HideGameplayScrollArrows() {
        Singleton<cHUD>.Instance.ShowScrollButtons(false, false);
    }

    private void ShowGameplayScrollArrows(bool upActive, bool downActive) {
        Singleton<cHUD>.Instance.ShowScrollButtons(upActive, downActive);
    }

    /// <summary>
    /// Each farm adds about 1.1667 row offsets, plus 1 more. Example: 6 farms give (6 × 1.1666666 +
    /// 1) ≈ 8 offsets.
    /// </summary>
    private float GetGameplayScrollableAmount() {
        return ((farmPatchViews.Count * 1.1666666f) + 1f) * kGame.kGameplayRegionScrollOffset;
    }
    #endregion

    #region util
    /// <summary>
    /// Super cash prices of 10000 or more count as over the limit. That is also the fixed price
    /// used when there is no idle income.
    /// </summary>
    public bool ExceedsLimitsToUnlockFarm(double supercash) {
        return supercash >= 10000d;
    }

    /// <summary>
    /// Uses a multiplier of 0.3 and never charges less than 10 super cash.
    /// </summary>
    public double GetSuperCashToUnlockFarm(double unlockCost) {
        double amountToPay = GetSuperCashToUnlockFarm(unlockCost, 0.3f);
        return Math.Max(amountToPay, 10d);
    }

    /// <summary>
    /// Converts the coin cost into seconds of idle income and prices that time in super cash.
    /// Example: a cost of 6000 with idle cash of 20 gives 300 s. With zero or negative idle cash
    /// the price is 10000.
    /// </summary>
    private double GetSuperCashToUnlockFarm(double unlockCost, float multiplier) {
        double superCashFinalCost = Singleton<cPlayer>.Instance.GetContinentIdleCash();
        if (superCashFinalCost <= 0) {
            superCashFinalCost = 10000d;
        } else {
            double totalUpgradeTimeInSeconds = unlockCost / superCashFinalCost;
            superCashFinalCost = Singleton<cUtils>.Instance.GetSuperCashToUnlockFarm(totalUpgradeTimeInSeconds, multiplier);
        }
        return superCashFinalCost;
    }
    #endregion
    #endregion

    #region Animation Effect
    public BoostAnimation GetBoostAnimationEffectObject() {
        if (boostAnimationEffectPrefab == null) {
            boostAnimationEffectPrefab = Resources.Load<BoostAnimation>("BoostAnimation");
        }
        return boostAnimationEffectPrefab;
    }
    #endregion

    #region New Continent
    /// <summary>
    /// The callback opens the new-region tutorial only when the step reported back is 8.
    /// </summary>
    public void StartTomatoUnlockTutorial() {
        Singleton<cViewStack>.Instance.PeekAllViews();
        Singleton<cHUD>.Instance.ShowTutorialStep(8, true, true, (step) => {
            if (step == 8) {
                Singleton<cNewRegionTutorial>.Instance.Open();
            }
        });
    }

    #endregion
}
