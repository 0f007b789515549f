using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mini van levels and prices from the economy. Each van walks to the tractor's stockpile, loads,
/// walks back and unloads into coins. LoadPerTransporter and LoadingSpeed scale with the region's
/// multiplier, as the farms' worker capacity does.
/// </summary>
public class cMiniVan : Singleton<cMiniVan>
{
    #region Constants
    // MiniVan walks this distance each way, in WalkingSpeed units per second.
    private const double kWalkingDistance = 10;
    // Column of the mini van in the vehicle cost factors.
    private const int kCostColumn = 1;
    #endregion

    #region Member Variables
    private List<mMiniVan> _miniVanLevelList;
    #endregion

    #region Public Methods
    public void Open()
    {
        _miniVanLevelList = Singleton<cEconomyReader>.Instance.MiniVanLevelsList;
    }

    /// <summary>
    /// The vans of the given level in the selected region, as a new object.
    /// </summary>
    public mMiniVan GetMiniVanObject(int level)
    {
        return GetMiniVanObject(level, Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);
    }

    public mMiniVan GetMiniVanObject(int level, ContinentID continentID, RegionID regionID)
    {
        level = Mathf.Clamp(level, 1, kGame.kMaxMiniVanLevel);
        mMiniVan miniVanLevel = _miniVanLevelList[level - 1];
        float regionMultiplier = Singleton<cPlayer>.Instance.GetRegionMultiplier(continentID, regionID);
        return new mMiniVan(miniVanLevel.Level, miniVanLevel.LoadPerTransporter * regionMultiplier, miniVanLevel.LoadingSpeed * regionMultiplier,
            miniVanLevel.TransportersCount, miniVanLevel.WalkingSpeed, miniVanLevel.NextBoostLevel);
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
        if (totalLevel >= kGame.kMaxMiniVanLevel)
        {
            totalLevel = kGame.kMaxMiniVanLevel - 1;
        }

        double cost = 0;
        for (int i = levelIndex; i < totalLevel; i++)
        {
            mCostFactors costFactors = Singleton<cUtils>.Instance.GetCostFactor(_miniVanLevelList[i].Level);
            cost += costFactors.InitialCost[kCostColumn] * Math.Pow(costFactors.CostMultiplier[kCostColumn], _miniVanLevelList[i].Level);
        }

        cost *= managerCostMultiplier;
        return Math.Floor(cost);
    }

    /// <summary>
    /// Harvest per second all vans of this level deliver when every trip is full: a full load per
    /// van and round trip, loading and unloading included. 0 for a region not unlocked (cPlayer
    /// gives its level as -1).
    /// </summary>
    public double GetTotalTransportation(int level, ContinentID continentID, RegionID regionID)
    {
        if (level < 1)
        {
            return 0;
        }

        mMiniVan miniVan = GetMiniVanObject(level, continentID, regionID);
        double walkTime = 2 * kWalkingDistance / miniVan.WalkingSpeed;
        double loadTime = 2 * miniVan.LoadPerTransporter / miniVan.LoadingSpeed;
        return miniVan.TransportersCount * miniVan.LoadPerTransporter / (walkTime + loadTime);
    }

    /// <summary>
    /// Pays kMiniVanNextBoostLevelReward gems for each boost level passed between currentLevel and
    /// currentLevel + upgradeLevel, as cFarm does for farms.
    /// </summary>
    public void UpdateSuperCashOnUpgrade(int upgradeLevel, int currentLevel)
    {
        if (currentLevel >= kGame.kMaxMiniVanLevel)
            return;

        int levelIndex = currentLevel - 1;
        mMiniVan miniVan = _miniVanLevelList[levelIndex];
        int superCashReward = 0;
        int finalLevel = currentLevel + upgradeLevel;
        if (finalLevel > kGame.kMaxMiniVanLevel)
            finalLevel = kGame.kMaxMiniVanLevel;

        while (miniVan.NextBoostLevel <= finalLevel)
        {
            superCashReward += kGame.kMiniVanNextBoostLevelReward;
            levelIndex = miniVan.NextBoostLevel - 1;
            miniVan = _miniVanLevelList[levelIndex];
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
            Singleton<cGameAnalytics>.Instance.SendGemsResourceSourceEvent(superCashReward, "Upgrade", "MiniVan");
        }
        else
        {
            Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.Upgrade);
        }
    }
    #endregion
}
