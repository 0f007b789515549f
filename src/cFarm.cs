/*
 * Computes farm economics from tables held by the economy reader: output per second, scaled worker
 * capacity, upgrade prices, unlock and barrier values, and the super cash paid on upgrades. Open
 * must run before any lookup, because the level and capacity lists it caches are indexed directly.
 * Level and farm numbers are 1-based and become indexes by subtracting one, and only their upper
 * bounds are clamped. Worker capacity is scaled by the farm's capacity factor and the player's
 * region multiplier, and that scaled value then drives the farming speed and the extraction
 * formula.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class cFarm : Singleton<cFarm>
{
	#region Member Variables
	/// <summary>
	/// One template per farm level, indexed by level number minus one.
	/// </summary>
	private List<mFarm> _farmLevelList;
	/// <summary>
	/// One capacity factor per farm, indexed by farm number minus one.
	/// </summary>
	private List<double> _farmCapacityList;
	#endregion

	#region Public Methods
	public void Open()
	{
		_farmLevelList = Singleton<cEconomyReader> .Instance.FarmLevelsList;
		_farmCapacityList = Singleton<cEconomyReader>.Instance.FarmCapacityList;
	}

	public void Close()
	{
		_farmLevelList = null;
	}

	/// <summary>
	/// Returns the total extractions per second provided by farm and farm level given.
	/// </summary>
	/// <returns>The total extraction.</returns>
	/// <param name="farmNumber">Farm number.</param>
	/// <param name="levelNumber">Level number.</param>
	public double GetTotalExtraction(int farmNumber, int levelNumber)
	{
		// Uses the continent and region currently shown in gameplay.
		return GetTotalExtraction(farmNumber, levelNumber,Singleton<cGameplay>.Instance.CurrentContinentID  ,Singleton<cGameplay>.Instance.CurrentRegionID);
	}

	public double GetTotalExtraction(int farmNumber, int levelNumber, ContinentID continentID, RegionID regionID)
	{
		// Values above the maximum are clamped. Values below 1 give a negative index, which the
		// list indexer rejects with an exception.
		if (levelNumber > kGame.kMaxFarmLevel)
		{
			levelNumber = kGame.kMaxFarmLevel;
		}

		if (farmNumber > kGame.kMaxFarmCount)
		{
			farmNumber = kGame.kMaxFarmCount;
		}

		int levelIndex = levelNumber-1;
		int farmIndex = farmNumber-1;
		mFarm farmLevel = _farmLevelList[levelIndex];
		double workerCapacity = GetWorkerCapacity(farmIndex, farmLevel.WorkerCapacity, continentID, regionID);
		double farmingSpeed = GetFarmingSpeed(workerCapacity);
		double totalDistance = GetTotalDistance(farmLevel.WalkingTime, farmLevel.WalkingSpeed);
		// Because farmingSpeed is a quarter of workerCapacity, and totalDistance divided by
		// WalkingSpeed equals WalkingTime, this reduces to capacity / (4 + WalkingTime) ×
		// FarmersCount. Example: capacity 100, walking time 6 and 2 farmers give 100 / 10 × 2 =
		// 20. A zero capacity makes 0/0, so the result is NaN.
		return (workerCapacity / ( (workerCapacity / farmingSpeed) + (totalDistance / farmLevel.WalkingSpeed) ) ) * farmLevel.FarmersCount;
	}

	public double GetTotalDistance (double walkingTime, int walkingSpeed)
	{
		return walkingTime * walkingSpeed;
	}

	public double GetWorkerCapacity(int farmIndex, double defaultWorkerCapacity)
	{
		return GetWorkerCapacity(farmIndex, defaultWorkerCapacity, Singleton<cGameplay>.Instance.CurrentContinentID ,
			Singleton<cGameplay>.Instance.CurrentRegionID);
	}

	/// <summary>
	/// Multiplies the farm's capacity factor, the level's base capacity and the region multiplier;
	/// for example 1.5 × 40 × 2 = 120.
	/// </summary>
	public double GetWorkerCapacity(int farmIndex, double defaultWorkerCapacity, ContinentID continentID, RegionID regionID)
	{
		double farmCapacity = _farmCapacityList[farmIndex];
		return (farmCapacity * defaultWorkerCapacity) * Singleton<cPlayer>.Instance.GetRegionMultiplier (continentID, regionID);
	}

	public double GetFarmingSpeed(double workerCapacity)
	{
		// Fixed ratio: the speed is always a quarter of the capacity.
		return (workerCapacity / 4);
	}

	public mFarm GetFarmObject(int farmNumber, int levelNumber)
	{
		if (levelNumber > kGame.kMaxFarmLevel)
		{
			levelNumber = kGame.kMaxFarmLevel;
		}

		if (farmNumber > kGame.kMaxFarmCount)
		{
			farmNumber = kGame.kMaxFarmCount;
		}

		int levelIndex = levelNumber-1;
		int farmIndex = farmNumber-1;
		mFarm farmLevel = _farmLevelList[levelIndex];
		// Copies the shared level template so that the overwrites below leave the cached entry
		// unchanged.
		mFarm farm = new mFarm(farmLevel);
		// Calls the two-argument overload, so the region comes from the current gameplay continent
		// and region.
		farm.WorkerCapacity = GetWorkerCapacity(farmIndex, farm.WorkerCapacity);
		farm.FarmingSpeed = GetFarmingSpeed(farm.WorkerCapacity);
		return farm;
	}

	public double GetUpgradeCost(int currentLevel, int upgradeLevels, int farmNumber)
	{
		return GetUpgradeCost(currentLevel, upgradeLevels, farmNumber, 1d);
	}

	public double GetUpgradeCost(int currentLevel, int upgradeLevels, int farmNumber, double managerCostMultiplier)
	{
		int levelIndex = currentLevel - 1;

		int totalLevel = levelIndex + upgradeLevels;
		// Caps the loop end at index kMaxFarmLevel - 1, so the entry at that index is never
		// charged. At level 800 the range runs from 799 to 799, no pass runs, and the cost is 0.
		if (totalLevel >= kGame.kMaxFarmLevel) {
			totalLevel = kGame.kMaxFarmLevel-1;
		}

		if (farmNumber > kGame.kMaxFarmCount)
			farmNumber = kGame.kMaxFarmCount;
		
		double cost = 0;
		// Adds one price per level passed. Example: currentLevel 1 with 3 upgrade levels sums
		// entries 0, 1 and 2. Each price is the farm's initial cost × the farm unlock cost × the
		// farm's multiplier raised to that level.
		for (int i = levelIndex; i < totalLevel; i++) 
		{
			mCostFactors costFactors = Singleton<cUtils>.Instance.GetFarmCostFactor(_farmLevelList[i].Level);
			double unlockCost = GetFarmUnlockCost(farmNumber);
			cost += costFactors.InitialCost[farmNumber-1] * unlockCost * System.Math.Pow(costFactors.CostMultiplier[farmNumber-1], _farmLevelList[i].Level);
		}

		// The manager multiplier applies to the whole sum, and flooring happens once at the end,
		// so fractions are not dropped level by level.
		cost *= managerCostMultiplier;
		return System.Math.Floor(cost);
	}

	/// <summary>
	/// Works out how many levels the coins can buy by pricing one level at a time, returns their
	/// combined cost, and puts the count in maxLevel. Example: with 100 coins and next costs 40, 50
	/// and 70, the totals 40 and then 90 fit but 160 does not, so maxLevel is 2 and 90 is returned.
	/// </summary>
	public double GetUpgradeCost (double playerCoins, int currentLevel, int farmNumber, double managerCostMultiplier, out int maxLevel)
	{
		maxLevel = 0;
		double totalCost = 0;
		double nextLevelUpgradeCost = GetUpgradeCost (currentLevel, 1, farmNumber, managerCostMultiplier);

		while (playerCoins >= totalCost + nextLevelUpgradeCost && currentLevel < kGame.kMaxFarmLevel )
		{
			totalCost += nextLevelUpgradeCost;
			currentLevel++;
			maxLevel++;
			nextLevelUpgradeCost = GetUpgradeCost (currentLevel, 1, farmNumber, managerCostMultiplier);
		}

		// When not even one level is affordable, maxLevel is set to -1 to flag it, and the cost of
		// the next single level is returned instead.
		if (maxLevel == 0)
		{
			maxLevel = -1;
			totalCost = GetUpgradeCost (currentLevel, 1, farmNumber, managerCostMultiplier);
        }
        return totalCost;
	}

	public double GetFarmUnlockCost(int farmNumber)
	{
		// Reads the continent and region selected on the player, not the gameplay ones used for
		// capacity.
		return GetFarmUnlockCost(Singleton<cPlayer> .Instance.CurrentSelectedContinentID, Singleton<cPlayer> .Instance.CurrentSelectedRegionID, farmNumber);
	}

	public double GetFarmUnlockCost(ContinentID continentsID, RegionID regionID, int farmNumber)
	{
		List<mFarmUnlock> farmUnlockList = Singleton<cEconomyReader>.Instance.FarmUnlockList;
		// A farm number past the end of the list returns -1.
		if(farmNumber <= farmUnlockList.Count)
		{
            return farmUnlockList[farmNumber - 1].Cost; 		
		}
		return -1;
	}

	public double GetBarrierUnlockCost(int farmNumber)
	{
		return GetBarrierUnlockCost(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID, 
			farmNumber);
	}

	public double GetBarrierUnlockCost(ContinentID continentsID, RegionID regionID, int farmNumber)
	{
		List<mFarmUnlock> farmUnlockList = Singleton<cEconomyReader>.Instance.FarmUnlockList;
		if (farmNumber <= farmUnlockList.Count)
			return farmUnlockList[farmNumber - 1].UnlockBarrierCost;

		return -1;
	}

	public int GetBarrierUnlockTime(ContinentID continentsID, RegionID regionID, int farmNumber)
	{
		List<mFarmUnlock> farmUnlockList = Singleton<cEconomyReader>.Instance.FarmUnlockList;
		if (farmNumber <= farmUnlockList.Count)
			return farmUnlockList[farmNumber - 1].UnlockBarrierTime;

		return -1;
	}

	/// <summary>
	/// Awards super cash for each boost level crossed by upgrading from currentLevel by
	/// upgradeLevel levels, with the final level capped at the maximum.
	/// </summary>
	public void UpdateSuperCashOnUpgrade(int upgradeLevel, int currentLevel)
	{
		if (currentLevel >= kGame.kMaxFarmLevel)
			return;
		
		int levelIndex = currentLevel-1;
		mFarm farm = _farmLevelList[levelIndex];
		int superCashReward = 0;
		int finalLevel = currentLevel + upgradeLevel;
		if (finalLevel > kGame.kMaxFarmLevel)
			finalLevel = kGame.kMaxFarmLevel;

		// Follows the chain of NextBoostLevel values, starting from the current level's template,
		// and adds the reward at each step. Example: going from 20 up 15 to 35, with boost levels
		// 25 and then 50, one step pays 2. The loop ends only once a NextBoostLevel is greater
		// than finalLevel.
		while (farm.NextBoostLevel <= finalLevel)
		{
			superCashReward += kGame.kfarmNextBoostLevelReward;
			levelIndex = farm.NextBoostLevel-1;
			farm = _farmLevelList[levelIndex];
		}
			
		if (superCashReward > 0)
		{
			// With the market button unlocked, the reward goes to the HUD animation; otherwise it
			// is added to the player directly.
			if(Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.Market))
			{
				Singleton<cHUD>.Instance.AnimateReward(superCashReward, RewardType.SuperCash);
			}
			else
			{
				Singleton<cPlayer>.Instance.AddSuperCash(superCashReward);
			}
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.HireManager);
			Singleton<cGameAnalytics>.Instance.SendGemsResourceSourceEvent(superCashReward, "Upgrade", "Farm");
		}
		else 
		{
			// No boost level was crossed, so the ordinary upgrade sound plays.
			Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.Upgrade);
		}
	}
	#endregion
}
