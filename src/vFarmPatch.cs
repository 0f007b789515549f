using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One bought farm: its farmers (as many as the level's FarmersCount), the cart they fill, the
/// upgrade button and the farm's manager.
/// </summary>
public class vFarmPatch
{
    #region Fields
    private const float kCartPosition = 0f;
    private const float kFarmPosition = 200f;
    private const float kFarmerSpacing = 20f;
    private const float kFarmerStartDelay = 0.3f;

    public mPlayerFarm playerFarmModel;
    public mPlayerManager playerManager;
    public GameObject upgradeTutorialArrow;

    private rFarmPatch patchRefs;
    private mFarm farmModel;
    private double cartHarvestValue;
    private double upgradeCostMultiplier = 1;
    private float movementSpeed = 1f;
    private float workingSpeed = 1f;
    private List<Farmer> farmers = new List<Farmer>();
    private GameObject farmerTutorialArrow;
    #endregion

    #region Properties
    public mFarm FarmModel
    {
        get { return farmModel; }
    }

    public double CartHarvestValue
    {
        get { return cartHarvestValue; }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// A newly bought farm (shouldAnimate) punches in; farm 1 then points at its first farmer.
    /// </summary>
    public void Open(mPlayerFarm playerFarm, bool shouldAnimate)
    {
        playerFarmModel = playerFarm;
        GameObject patchObject = Object.Instantiate(Resources.Load<GameObject>("FarmPatch"));
        patchObject.name = "FarmPatch" + playerFarm.FarmNumber;
        patchObject.transform.SetParent(Singleton<cGameplay>.Instance.GetFarmPatchParent(), false);
        patchRefs = patchObject.GetComponent<rFarmPatch>();
        // The prefab's layout: each button holds its texts.
        patchRefs.levelText.transform.SetParent(patchRefs.upgradeButton.transform, false);
        patchRefs.upgradeCostText.transform.SetParent(patchRefs.upgradeButton.transform, false);
        patchRefs.managerText.transform.SetParent(patchRefs.managerButton.transform, false);
        patchRefs.boostTimerText.transform.SetParent(patchRefs.managerButton.transform, false);
        patchRefs.farmNumberText.text = "Farm " + playerFarm.FarmNumber;
        patchRefs.upgradeButton.onClick.AddListener(UpgradeButtonClicked);
        patchRefs.managerButton.onClick.AddListener(ManagerButtonClicked);

        farmModel = Singleton<cGameplay>.Instance.GetMFarmObject(playerFarmModel);
        if (playerFarmModel.ManagerID != -1)
        {
            playerManager = Singleton<cManager>.Instance.GetManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, playerFarmModel.ManagerID);
        }
        ManageFarmers();
        UpdateCart();
        UpdateUpgradeButton();
        UpdateManagerInfo();

        if (playerManager != null)
        {
            UpdateManagerBoost();
            cUtils.OnEverySecond += OnTimerTick;
        }

        if (shouldAnimate)
        {
            Singleton<cAnimation>.Instance.PlayPunchAnimation(patchObject.transform, 0.15f);
            if (playerFarmModel.FarmNumber == 1)
            {
                AddFarmerTutorialArrow();
            }
        }
    }

    /// <summary>
    /// Called by each farmer that reaches the cart: the cart gains one load of the farm's level.
    /// The first harvest in a region brings the tractor, with its tutorial arrow.
    /// </summary>
    public void AddHarvestToCart()
    {
        cartHarvestValue += farmModel.WorkerCapacity;
        UpdateCart();
        if (!Singleton<cGameplay>.Instance.isTractorAdded)
        {
            Singleton<cGameplay>.Instance.AddTractor();
            Singleton<cGameplay>.Instance.AddTractorTutorialArrow();
        }
    }

    /// <summary>
    /// The tractor takes amount from the cart.
    /// </summary>
    public void CollectCartHarvest(double amount)
    {
        cartHarvestValue -= amount;
        UpdateCart();
    }

    public void AddUpgradeTutorialArrow()
    {
        upgradeTutorialArrow = cUtils.AddTutorialArrow(patchRefs.upgradeButton.transform, 70);
    }

    public void PlayFarmerIdleAnimation()
    {
        for (int i = 0; i < farmers.Count; i++)
        {
            if (!farmers[i].hasManager)
            {
                farmers[i].PlayIdleAnimation(i * kFarmerStartDelay);
            }
        }
    }

    public void SetMovementSpeed(float speed)
    {
        movementSpeed = speed;
        for (int i = 0; i < farmers.Count; i++)
        {
            farmers[i].WalkingSpeedBoost = speed;
        }
    }

    public void SetWorkingSpeed(float speed)
    {
        workingSpeed = speed;
        for (int i = 0; i < farmers.Count; i++)
        {
            farmers[i].FarmingSpeedBoost = speed;
        }
    }

    /// <summary>
    /// The factor is a percent off the upgrade price: 20 gives 0.8 times the price.
    /// </summary>
    public void SetUpgradeCostFactor(float factor)
    {
        upgradeCostMultiplier = (100 - factor) * 0.01;
        UpdateUpgradeButton();
    }

    /// <summary>
    /// Rebuilds the manager's boost state from its stored times: while boosting its effect is
    /// applied, when the boost has ended the farm's factors go back to 1.
    /// </summary>
    public void UpdateManagerBoost()
    {
        if (playerManager.RemainingBoostTime > 0)
        {
            playerManager.CurrentState = ManagerBoostState.Boosting;
            Singleton<cGameplay>.Instance.ApplyManagerBoostEffect(playerManager);
            patchRefs.boostTimerText.text = "Boost " + Singleton<cUtils>.Instance.GetUITimeFormat(playerManager.RemainingBoostTime);
            return;
        }
        if (playerManager.CurrentState == ManagerBoostState.Boosting)
        {
            ResetBoostFactors();
        }
        if (playerManager.RemainingReadyTime > 0)
        {
            playerManager.CurrentState = ManagerBoostState.Waiting;
            patchRefs.boostTimerText.text = Singleton<cUtils>.Instance.GetUITimeFormat(playerManager.RemainingReadyTime);
        }
        else
        {
            playerManager.CurrentState = ManagerBoostState.Ready;
            patchRefs.boostTimerText.text = "Boost Ready";
        }
    }

    /// <summary>
    /// The farm's new manager (already saved by the manager screen) puts every farmer to work.
    /// </summary>
    public void AssignManager(mPlayerManager manager)
    {
        if (playerManager == null)
        {
            cUtils.OnEverySecond += OnTimerTick;
        }
        playerManager = manager;
        for (int i = 0; i < farmers.Count; i++)
        {
            farmers[i].hasManager = true;
            farmers[i].PlayFarmingAnimation(i * kFarmerStartDelay);
        }
        UpdateManagerInfo();
        UpdateManagerBoost();
    }

    /// <summary>
    /// Without the manager the farmers finish their cycle and wait for taps again; any boost
    /// ends.
    /// </summary>
    public void UnassignManager()
    {
        if (playerManager != null)
        {
            cUtils.OnEverySecond -= OnTimerTick;
        }
        playerManager = null;
        for (int i = 0; i < farmers.Count; i++)
        {
            farmers[i].hasManager = false;
        }
        ResetBoostFactors();
        UpdateManagerInfo();
    }

    public void PlayBoostAnimation()
    {
        BoostAnimation boostAnimation = Object.Instantiate(Singleton<cGameplay>.Instance.GetBoostAnimationEffectObject());
        boostAnimation.transform.SetParent(patchRefs.transform, false);
        boostAnimation.SetGlowColor(Singleton<cGameplay>.Instance.GetManagerBoostGlowColor(playerManager.Rank));
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Adds farmers until there are as many as the level's FarmersCount; farmers are never
    /// removed.
    /// </summary>
    private void ManageFarmers()
    {
        while (farmers.Count < farmModel.FarmersCount)
        {
            AddFarmer();
        }
    }

    /// <summary>
    /// Farmers stand at the cart, side by side. With a manager they start working at once;
    /// otherwise they wait for a tap (waving once the tutorial is over).
    /// </summary>
    private void AddFarmer()
    {
        int index = farmers.Count;
        GameObject farmerObject = Object.Instantiate(Resources.Load<GameObject>("Farmer"));
        farmerObject.name = "Farmer" + (index + 1);
        farmerObject.transform.SetParent(patchRefs.transform, false);
        Farmer farmer = farmerObject.GetComponent<Farmer>();
        farmer.farmPatchView = this;
        farmer.cartPosition = kCartPosition;
        farmer.farmPosition = kFarmPosition;
        farmer.xPositionOffset = index * kFarmerSpacing;
        farmer.hasManager = playerManager != null;
        farmer.WalkingSpeedBoost = movementSpeed;
        farmer.FarmingSpeedBoost = workingSpeed;
        Vector3 position = farmerObject.transform.localPosition;
        position.x = kCartPosition + farmer.xPositionOffset;
        farmerObject.transform.localPosition = position;
        farmerObject.GetComponent<Button>().onClick.AddListener(FarmerClicked);
        farmers.Add(farmer);

        if (farmer.hasManager)
        {
            farmer.PlayFarmingAnimation(index * kFarmerStartDelay);
        }
        else if (Singleton<cMasterPrefs>.Instance.IsTutorialComplete)
        {
            farmer.PlayIdleAnimation(index * kFarmerStartDelay);
        }
    }

    /// <summary>
    /// A tap sends every farmer of the farm to work, one after the other; farmers already working
    /// run at 2x for the rest of their cycle.
    /// </summary>
    private void FarmerClicked()
    {
        RemoveFarmerTutorialArrow();
        for (int i = 0; i < farmers.Count; i++)
        {
            farmers[i].PlayFarmingAnimation(i * kFarmerStartDelay, true);
        }
    }

    /// <summary>
    /// One level per tap (SelectedUpgrade.X1) at the price shown. Farm 1's levels bring the
    /// tractor, van and managers (5), their upgrades and the second farm (10).
    /// </summary>
    private void UpgradeButtonClicked()
    {
        if (!Singleton<cGameplay>.Instance.UpgradeFarm(playerFarmModel, 1, upgradeCostMultiplier))
        {
            return;
        }
        farmModel = Singleton<cGameplay>.Instance.GetMFarmObject(playerFarmModel);
        ManageFarmers();
        UpdateUpgradeButton();

        if (playerFarmModel.FarmNumber == 1)
        {
            Singleton<cGameplay>.Instance.HandleFirstPatchLevelUpUnlocks(playerFarmModel.Level);
            if (playerFarmModel.Level >= 10 && Singleton<cGameplay>.Instance.FarmPatchViews.Count == 1)
            {
                Singleton<cGameplay>.Instance.SetUnlockFarmButtonActive(true);
            }
        }
        RemoveUpgradeTutorialArrow();
    }

    private void ManagerButtonClicked()
    {
        Singleton<cManagerView>.Instance.Open(this);
    }

    private void UpdateCart()
    {
        patchRefs.cartAmountText.text = Singleton<cUtils>.Instance.GetUICurrency(cartHarvestValue);
    }

    private void UpdateUpgradeButton()
    {
        patchRefs.levelText.text = "Lvl " + playerFarmModel.Level;
        double upgradeCost = Singleton<cFarm>.Instance.GetUpgradeCost(playerFarmModel.Level, 1, playerFarmModel.FarmNumber, upgradeCostMultiplier);
        patchRefs.upgradeCostText.text = Singleton<cUtils>.Instance.GetUICurrency(upgradeCost);
        patchRefs.upgradeButton.interactable = playerFarmModel.Level < kGame.kMaxFarmLevel;
    }

    private void UpdateManagerInfo()
    {
        if (playerManager != null)
        {
            patchRefs.managerText.text = playerManager.Rank + " Manager";
        }
        else
        {
            patchRefs.managerText.text = "Hire Manager";
        }
        patchRefs.boostTimerText.text = string.Empty;
    }

    private void ResetBoostFactors()
    {
        SetMovementSpeed(1f);
        SetWorkingSpeed(1f);
        upgradeCostMultiplier = 1;
        UpdateUpgradeButton();
    }

    /// <summary>
    /// Unsubscribes itself once the patch is gone.
    /// </summary>
    private void OnTimerTick()
    {
        if (patchRefs == null)
        {
            cUtils.OnEverySecond -= OnTimerTick;
            return;
        }
        UpdateManagerBoost();
    }

    private void AddFarmerTutorialArrow()
    {
        farmerTutorialArrow = cUtils.AddTutorialArrow(farmers[0].transform, 110);
        if (IsFirstRegionTutorial())
        {
            Singleton<cHUD>.Instance.ShowTutorialStep(3, false, false, null);
        }
    }

    private void RemoveFarmerTutorialArrow()
    {
        if (farmerTutorialArrow != null)
        {
            Object.Destroy(farmerTutorialArrow);
            farmerTutorialArrow = null;
            Singleton<cHUD>.Instance.RemoveTutorialStep(3);
        }
    }

    /// <summary>
    /// The upgrade hint is the tutorial's last hint: once the farm is upgraded the closing dialog
    /// (step 7) follows.
    /// </summary>
    private void RemoveUpgradeTutorialArrow()
    {
        if (upgradeTutorialArrow != null)
        {
            Object.Destroy(upgradeTutorialArrow);
            upgradeTutorialArrow = null;
            Singleton<cHUD>.Instance.RemoveTutorialStep(6);
            if (IsFirstRegionTutorial())
            {
                Singleton<cHUD>.Instance.ShowTutorialStep(7);
            }
        }
    }

    /// <summary>
    /// The tutorial's steps play only in the first region at prestige 0 (as in cGameplay).
    /// </summary>
    private bool IsFirstRegionTutorial()
    {
        ContinentID savedContinentId = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
        RegionID savedRegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
        return savedContinentId == ContinentID.NorthAmerica && savedRegionID == RegionID.CentralAmerica && Singleton<cPlayer>.Instance.GetRegionPrestigeIndex(savedContinentId, savedRegionID) == 0;
    }
    #endregion
}

/// <summary>
/// The farm patch prefab's references. Farmers are added as children "Farmer1", "Farmer2", ...
/// </summary>
public class rFarmPatch : MonoBehaviour
{
    public Text farmNumberText;
    public Text levelText;
    public Button upgradeButton;
    public Text upgradeCostText;
    public Text cartAmountText;
    public Button managerButton;
    public Text managerText;
    public Text boostTimerText;
}
