using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tractor levels and prices from the economy. The tractor drives from its stop along the farms,
/// loads each cart and drives back to unload. Load and LoadingSpeed scale with the region's
/// multiplier, as the farms' worker capacity does.
/// </summary>
public class cTractor : Singleton<cTractor>
{
    #region Constants
    // Distances of cGameplay.ManageTractorAnimation: to the first farm, then to each next one,
    // twice as far past every fifth farm (the gap patch).
    public const double kFirstFarmDistance = 0.998923659324646;
    public const double kFarmDistance = 0.994083046913147;
    // Column of the tractor in the vehicle cost factors.
    private const int kCostColumn = 0;
    #endregion

    #region Member Variables
    private List<mTractor> _tractorLevelList;
    #endregion

    #region Public Methods
    public void Open()
    {
        _tractorLevelList = Singleton<cEconomyReader>.Instance.TractorLevelsList;
    }

    /// <summary>
    /// The tractor of the given level in the selected region, as a new object.
    /// </summary>
    public mTractor GetTractorObject(int level)
    {
        return GetTractorObject(level, Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);
    }

    public mTractor GetTractorObject(int level, ContinentID continentID, RegionID regionID)
    {
        level = Mathf.Clamp(level, 1, kGame.kMaxTractorLevel);
        mTractor tractorLevel = _tractorLevelList[level - 1];
        float regionMultiplier = Singleton<cPlayer>.Instance.GetRegionMultiplier(continentID, regionID);
        return new mTractor(tractorLevel.Level, tractorLevel.Load * regionMultiplier, tractorLevel.LoadingSpeed * regionMultiplier, tractorLevel.MovementSpeed, tractorLevel.NextBoostLevel);
    }

    public double GetUpgradeCost(int currentLevel, int upgradeLevels)
    {
        return GetUpgradeCost(currentLevel, upgradeLevels, 1d);
    }

    /// <summary>
    /// Price of upgradeLevels levels from currentLevel, summed over the cost factor tiers, times the
    /// manager's cost multiplier (1, or below 1 while an UpgradeCost boost runs), rounded down.
    /// </summary>
    public double GetUpgradeCost(int currentLevel, int upgradeLevels, double managerCostMultiplier)
    {
        int levelIndex = currentLevel - 1;

        int totalLevel = levelIndex + upgradeLevels;
        if (totalLevel >= kGame.kMaxTractorLevel)
        {
            totalLevel = kGame.kMaxTractorLevel - 1;
        }

        double cost = 0;
        for (int i = levelIndex; i < totalLevel; i++)
        {
            mCostFactors costFactors = Singleton<cUtils>.Instance.GetCostFactor(_tractorLevelList[i].Level);
            cost += costFactors.InitialCost[kCostColumn] * Math.Pow(costFactors.CostMultiplier[kCostColumn], _tractorLevelList[i].Level);
        }

        cost *= managerCostMultiplier;
        return Math.Floor(cost);
    }

    public double GetMovementTime(double distance, double movementSpeed)
    {
        return distance / movementSpeed;
    }

    /// <summary>
    /// Distance from the tractor's stop to the last of farmCount farms.
    /// </summary>
    public double GetDistance(int farmCount)
    {
        double distance = 0;
        for (int i = 0; i < farmCount; i++)
        {
            if (i == 0)
            {
                distance += kFirstFarmDistance;
            }
            else if (i % 5 == 0)
            {
                distance += kFarmDistance * 2;
            }
            else
            {
                distance += kFarmDistance;
            }
        }
        return distance;
    }

    /// <summary>
    /// Harvest per second a tractor of this level moves when every run is full: a full load per
    /// round trip past farmCount farms, loading and unloading included. 0 for a region not unlocked
    /// (cPlayer gives its level as -1).
    /// </summary>
    public double GetTotalTransportation(int level, int farmCount, ContinentID continentID, RegionID regionID)
    {
        if (level < 1)
        {
            return 0;
        }

        mTractor tractor = GetTractorObject(level, continentID, regionID);
        double driveTime = 2 * GetMovementTime(GetDistance(farmCount), tractor.MovementSpeed);
        double loadTime = 2 * tractor.Load / tractor.LoadingSpeed;
        return tractor.Load / (driveTime + loadTime);
    }

    /// <summary>
    /// Pays kTractorNextBoostLevelReward gems for each boost level passed between currentLevel and
    /// currentLevel + upgradeLevel, as cFarm does for farms.
    /// </summary>
    public void UpdateSuperCashOnUpgrade(int upgradeLevel, int currentLevel)
    {
        if (currentLevel >= kGame.kMaxTractorLevel)
            return;

        int levelIndex = currentLevel - 1;
        mTractor tractor = _tractorLevelList[levelIndex];
        int superCashReward = 0;
        int finalLevel = currentLevel + upgradeLevel;
        if (finalLevel > kGame.kMaxTractorLevel)
            finalLevel = kGame.kMaxTractorLevel;

        while (tractor.NextBoostLevel <= finalLevel)
        {
            superCashReward += kGame.kTractorNextBoostLevelReward;
            levelIndex = tractor.NextBoostLevel - 1;
            tractor = _tractorLevelList[levelIndex];
        }

        if (superCashReward > 0)
        {
            if (Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.Market))
            {
                Singleton<cHUD>.Instance.AnimateReward(superCashReward, RewardType.SuperCash);
            }
            else
            {
                Singleton<cPlayer>.Instance.AddSuperCash(superCashReward);
            }
            Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.HireManager);
            Singleton<cGameAnalytics>.Instance.SendGemsResourceSourceEvent(superCashReward, "Upgrade", "Tractor");
        }
        else
        {
            Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.Upgrade);
        }
    }
    #endregion
}
