/*
 * Keeps the player's hired managers, grouped per region under a "continent-region" string key,
 * along with per-type hire counts and the next manager ID, and writes all three back to
 * cMasterPrefs after each change. Open loads these from cMasterPrefs and the boost table from
 * cEconomyReader, and it must run before any other member, since all of them read those fields.
 * Hiring prices a manager from its region's hire count, rolls its rank, name and boost type in
 * GetNextManager, raises the count, then inserts it into a list kept sorted by Rank descending.
 * Getters return new mPlayerManager objects built from the stored ones, and UpdateManager puts one
 * back by ID. Selling refunds a share of the purchase price to the continent's coins but leaves
 * the hire count as it was, so later prices still follow every hire made. The m-classes below are
 * plain data rows for the economy tables.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class cManager : Singleton <cManager>
{
	/// <summary>
	/// Region key to that region's managers, re-sorted by Rank descending after each hire or sale.
	/// </summary>
	private  Dictionary <string, List <mPlayerManager>> _playerManagerDictionary;
	/// <summary>
	/// Region key to hires per type, which sets the next hire's price.
	/// </summary>
	private  Dictionary <string, mManagerCount> _playerManagerCountDictionary;
	/// <summary>
	/// Boost rows keyed "type-rank", e.g. "Farmer-Junior".
	/// </summary>
	private  Dictionary <string, mManagerBoostInfo> _managerBoostInfoDictionay;
	/// <summary>
	/// Raised once per hire, so every hired manager gets a distinct ID.
	/// </summary>
	private int _nextManagerID;

	public void Open ()
	{
		_nextManagerID = Singleton <cMasterPrefs>.Instance.NextManagerID;
		_playerManagerDictionary = Singleton <cMasterPrefs>.Instance.PlayerManagersDictionary;
		_playerManagerCountDictionary = Singleton <cMasterPrefs>.Instance.PlayerManagerCountDictionary;
		_managerBoostInfoDictionay = Singleton <cEconomyReader>.Instance.ManagerBoostInfoDictionary;
	}

	public mPlayerManager HireManager (ContinentID continentsID, RegionID regionID, ManagerType type)
	{
		mPlayerManager newManager = new mPlayerManager ();
		newManager.RegionID = regionID;
		newManager.Type = type;
		newManager.ContinentsID = continentsID;
		newManager.ID = _nextManagerID;
		newManager.IsAssigned = false;
		// Priced before IncrementManagerCount, so this hire pays the price for the current count.
		newManager.PurchaseCost = GetNextManagerCost (continentsID, regionID, type);
		// Must run before the manager joins the list, because GetNextManager treats an empty list
		// of this type as the first hire.
		newManager = GetNextManager (newManager);
		_nextManagerID++;
		IncrementManagerCount (continentsID, regionID, type);

		// Built from the enum names, e.g. "NorthAmerica-Corn".
		string regionKey = continentsID + "-" + regionID;

		if (_playerManagerDictionary.ContainsKey (regionKey))
		{
			List <mPlayerManager> managerList = _playerManagerDictionary [regionKey];
			managerList.Add (newManager);
			// OrderByDescending is stable, so managers of equal rank keep their hire order.
			managerList = managerList.OrderByDescending (manager => manager.Rank).ToList ();
			_playerManagerDictionary [regionKey] = managerList;
		}

		else
		{
			List <mPlayerManager> managerList = new List <mPlayerManager> ();
			managerList.Add (newManager);
			_playerManagerDictionary.Add (regionKey, managerList);
		}

		// Writes the list, next ID and counts back together.
		SavePlayerManagers ();

		return newManager;
	}

	public void SellManager (ContinentID continentsID, RegionID regionID, int managerID)
	{
		SellManager (continentsID, regionID, managerID, false);
	}

	/// <summary>
	/// Refund is half the purchase price unless fullCost, then floored, e.g. 251 becomes 125.5 and
	/// then 125. An unknown ID leaves the price at 0, so no coins are added.
	/// </summary>
	public void SellManager (ContinentID continentsID, RegionID regionID, int managerID, bool fullCost)
	{
		double purchaseCost = 0;
		string regionKey = continentsID + "-" + regionID;

		if (_playerManagerDictionary.ContainsKey (regionKey))
		{
			List <mPlayerManager> managerList = _playerManagerDictionary [regionKey];

			for (int i = 0; i < managerList.Count; i++)
			{
				if (managerID == managerList [i].ID)
				{
					purchaseCost = managerList [i].PurchaseCost;
					managerList.RemoveAt (i);
					// Removal stops the loop by break, so only the first matching ID is removed.
					managerList = managerList.OrderByDescending (manager => manager.Rank).ToList ();
					_playerManagerDictionary [regionKey] = managerList;
					SavePlayerManagers ();
					break;
				}
			}
		}

		if (!fullCost)
			purchaseCost /= 2;

		purchaseCost = Math.Floor (purchaseCost);
		// The refund goes to the continent's coins.
		Singleton <cPlayer>.Instance.AddCoins (continentsID, purchaseCost);
	}

	public mPlayerManager GetManager (ContinentID continentsID, RegionID regionID, int managerID)
	{
		string regionKey = continentsID + "-" + regionID;

		if (_playerManagerDictionary.ContainsKey (regionKey))
		{
			List <mPlayerManager> managerList = _playerManagerDictionary [regionKey];

			for (int i = 0; i < managerList.Count; i++)
			{
				if (managerID == managerList [i].ID)
				{
					// A new object built from the stored one; null is returned when no ID matches.
					return new mPlayerManager (managerList [i]);
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Managers of one type in the region; an empty list when the region has none.
	/// </summary>
	public List <mPlayerManager> GetManagers (ContinentID continentsID, RegionID regionID, ManagerType managerType)
	{
		List <mPlayerManager> playerManagerList = new List <mPlayerManager> ();

		string regionKey = continentsID + "-" + regionID;

		if (_playerManagerDictionary.ContainsKey (regionKey))
		{
			List <mPlayerManager> managerList = _playerManagerDictionary [regionKey];

			for (int i = 0; i < managerList.Count; i++)
			{
				if (managerType == managerList [i].Type)
				{
					playerManagerList.Add (new mPlayerManager (managerList [i]));
				}
			}
		}

		return playerManagerList;
	}

	public List <mPlayerManager> GetManagers (ContinentID continentsID, RegionID regionID)
	{
		List <mPlayerManager> playerManagerList = new List <mPlayerManager> ();

		string regionKey = continentsID + "-" + regionID;

		if (_playerManagerDictionary.ContainsKey (regionKey))
		{
			List <mPlayerManager> managerList = _playerManagerDictionary [regionKey];

			for (int i = 0; i < managerList.Count; i++)
			{
				playerManagerList.Add (new mPlayerManager (managerList [i]));
			}
		}

		return playerManagerList;
	}

	/// <summary>
	/// Matches both type and boost type.
	/// </summary>
	public List <mPlayerManager> GetManagers (ContinentID continentsID, RegionID regionID, ManagerType type, ManagerBoostType boostType)
	{
		List <mPlayerManager> playerManagerList = new List <mPlayerManager> ();

		string regionKey = continentsID + "-" + regionID;

		if (_playerManagerDictionary.ContainsKey (regionKey))
		{
			List <mPlayerManager> managerList = _playerManagerDictionary [regionKey];

			for (int i = 0; i < managerList.Count; i++)
			{
				if (boostType == managerList [i].BoostType && type == managerList [i].Type)
				{
					playerManagerList.Add (new mPlayerManager (managerList [i]));
				}
			}
		}

		return playerManagerList;
	}

	public void UpdateManager (ContinentID continentsID, RegionID regionID, mPlayerManager playerManager)
	{
		string regionKey = continentsID + "-" + regionID;

		if (_playerManagerDictionary.ContainsKey (regionKey))
		{
			List <mPlayerManager> managerList = _playerManagerDictionary [regionKey];

			for (int i = 0; i < managerList.Count; i++)
			{
				if (playerManager.ID == managerList [i].ID)
				{
					// Stores the passed object itself in place of the entry with the same ID.
					managerList [i] = playerManager;
					SavePlayerManagers ();
				}
			}
		}
	}

	public int GetManagersCount ()
	{
		return GetManagersCount (Singleton <cMasterPrefs>.Instance.CurrentContinentID, Singleton <cMasterPrefs>.Instance.CurrentRegionID);
	}

	/// <summary>
	/// Sums the managers under every region key; the continent and region arguments don't narrow
	/// the sum.
	/// </summary>
	public int GetManagersCount (ContinentID continentsID, RegionID regionID)
	{
		int count = 0;

		foreach (KeyValuePair <string, List <mPlayerManager>> playerManagers in _playerManagerDictionary)
		{
			count += playerManagers.Value.Count;
		}

		return count;
	}

	public double GetNextManagerCost (ContinentID continentsID, RegionID regionID, ManagerType managerType)
	{
		// Based on hires counted so far, not on managers currently held.
		int managerCount = GetManagerCount (continentsID, regionID, managerType);
		return GetManagerCost (managerCount, managerType);
	}

	/// <summary>
	/// Price is 100 times the multipliers for indices 0 through managerCount, e.g. a count of 1
	/// with multipliers 1.5 and 2 gives 100 × 1.5 × 2 = 300.
	/// </summary>
	private double GetManagerCost (int managerCount, ManagerType type)
	{
		double cost = 100;

		for (int i = 0; i <= managerCount; i++)
		{
			cost *= GetCostMuliplier (i, type);
		}

		return cost;
	}

	private double GetCostMuliplier (int managerCount, ManagerType type)
	{
		List <mManagerCost> managerCostList = Singleton <cEconomyReader>.Instance.ManagerCostList;

		// An index past the table uses the last row, so later hires repeat its multiplier.
		if (managerCount >= managerCostList.Count)
			managerCount = managerCostList.Count - 1;

		// A type other than the three listed keeps a multiplier of 1.
		double costMultilpier = 1;

		if (type == ManagerType.Farmer)
			costMultilpier = managerCostList [managerCount].FarmManagerMultiplier;

		else if (type == ManagerType.Tractor)
			costMultilpier = managerCostList [managerCount].TractorManagerMultiplier;

		else if (type == ManagerType.MiniVan)
			costMultilpier = managerCostList [managerCount].MinivanManagerMultiplier;

		return costMultilpier;
	}

	public void AssignManager (ContinentID continentsID, RegionID regionID, int managerID)
	{
		string regionKey = continentsID + "-" + regionID;

		if (_playerManagerDictionary.ContainsKey (regionKey))
		{
			List <mPlayerManager> managerList = _playerManagerDictionary [regionKey];

			for (int i = 0; i < managerList.Count; i++)
			{
				if (managerID == managerList [i].ID)
				{
					// Changes the stored object directly and saves.
					managerList [i].IsAssigned = true;
					SavePlayerManagers ();
				}
			}
		}
	}

	public void UnassignManager (ContinentID continentsID, RegionID regionID, int managerID)
	{
		string regionKey = continentsID + "-" + regionID;

		if (_playerManagerDictionary.ContainsKey (regionKey))
		{
			List <mPlayerManager> managerList = _playerManagerDictionary [regionKey];

			for (int i = 0; i < managerList.Count; i++)
			{
				if (managerID == managerList [i].ID)
				{
					managerList [i].IsAssigned = false;
					// Unassigning stamps BoostTime with the current system time, the same field
					// GetNextManager fills with 60, 180 or 600.
					managerList [i].BoostTime = Singleton <cUtils>.Instance.GetSystemTimeNow ();
					SavePlayerManagers ();
				}
			}
		}
	}

	private void SavePlayerManagers ()
	{
		// All three values go back to cMasterPrefs in one call.
		Singleton <cMasterPrefs>.Instance.PlayerManagersDictionary = _playerManagerDictionary;
		Singleton <cMasterPrefs>.Instance.NextManagerID = _nextManagerID;
		Singleton <cMasterPrefs>.Instance.PlayerManagerCountDictionary = _playerManagerCountDictionary;
	}

	private mPlayerManager GetNextManager (mPlayerManager playerManager)
	{
		// Uses cGameplay's current continent and region, not the IDs passed to HireManager.
		bool isFirstCornRegion = Singleton <cGameplay>.Instance.CurrentContinentID == ContinentID.NorthAmerica && Singleton <cGameplay>.Instance.CurrentRegionID == RegionID.Corn;
		// First of its type means no managers of that type are held yet in the current gameplay
		// region.
		bool isFirstFarmer = isFirstCornRegion && playerManager.Type == ManagerType.Farmer && GetManagers (Singleton <cGameplay>.Instance.CurrentContinentID, Singleton <cGameplay>.Instance.CurrentRegionID, ManagerType.Farmer).Count == 0;
		bool isFirstMinivan = isFirstCornRegion && playerManager.Type == ManagerType.MiniVan && GetManagers (Singleton <cGameplay>.Instance.CurrentContinentID, Singleton <cGameplay>.Instance.CurrentRegionID, ManagerType.MiniVan).Count == 0;
		bool isFirstTractor = isFirstCornRegion && playerManager.Type == ManagerType.Tractor && GetManagers (Singleton <cGameplay>.Instance.CurrentContinentID, Singleton <cGameplay>.Instance.CurrentRegionID, ManagerType.Tractor).Count == 0;

		mManagerLevel managerLevel = GetManagerLevel (playerManager.Type);
		// Roll in 0 to 100 compared against thresholds in turn, e.g. ExectiveChances 5 and
		// SeniorChances 25: a roll of 3 gives Executive, 20 gives Senior, 60 stays Junior.
		float randomManagerLevel = UnityEngine.Random.Range (0.0f, 100.0f);

		// Junior with 60 is the default when no rule below applies.
		playerManager.Rank = ManagerRank.Junior;
		playerManager.BoostTime = 60;

		// The first farmer is Executive with 600 and the first minivan Senior with 180; the first
		// tractor stays Junior and skips the roll.
		if (isFirstFarmer || isFirstMinivan || isFirstTractor)
		{
			if (isFirstFarmer)
			{
				playerManager.Rank = ManagerRank.Executive;
				playerManager.BoostTime = 600;
			}

			else if (isFirstMinivan)
			{
				playerManager.Rank = ManagerRank.Senior;
				playerManager.BoostTime = 180;
			}
		}
			
		else if (randomManagerLevel <= managerLevel.ExectiveChances)
		{
			playerManager.Rank = ManagerRank.Executive;
			playerManager.BoostTime = 600;
		}

		else if (randomManagerLevel <= managerLevel.SeniorChances)
		{
			playerManager.Rank = ManagerRank.Senior;
			playerManager.BoostTime = 180;
		}

		List <string> managerNameList = Singleton <cEconomyReader>.Instance.MaleManagersNameList;

		// Executives draw from the female name list, other ranks from the male list.
		if (playerManager.Rank == ManagerRank.Executive)
			managerNameList = Singleton <cEconomyReader>.Instance.FemaleManagersNameList;

		// The int overload of Range excludes the upper bound, so the index stays within the list.
		int managerNameIndex = UnityEngine.Random.Range (0, managerNameList.Count);
		playerManager.Name = managerNameList [managerNameIndex];

		mManagerCategory managerCategory = GetManagerCategory (playerManager.Type);
		float randomManagerCategory = UnityEngine.Random.Range (0.0f, 100.0f);

		// Same threshold scheme, e.g. 10, 30, 60: a roll of 45 gives MovementSpeed and 80 keeps
		// LoadExpansion.
		playerManager.BoostType = ManagerBoostType.LoadExpansion;

		if (randomManagerCategory <= managerCategory.UpgradeCostChance)
			playerManager.BoostType = ManagerBoostType.UpgradeCost;

		else if (randomManagerCategory <= managerCategory.WorkingSpeedBoostChance)
			playerManager.BoostType = ManagerBoostType.WorkingSpeed;

		else if (randomManagerCategory <= managerCategory.MovementSpeedBoostChance)
			playerManager.BoostType = ManagerBoostType.MovementSpeed;
			
		return playerManager;
	}

	/// <summary>
	/// Returns the first row for the type, or null when none matches.
	/// </summary>
	private mManagerLevel GetManagerLevel (ManagerType type)
	{
		List <mManagerLevel> managerLevelList = Singleton <cEconomyReader>.Instance.ManagerLevelList;

		for (int i = 0; i < managerLevelList.Count; i++)
		{
			if (managerLevelList [i].ManagerType == type)
			{
				return managerLevelList [i];
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the first row for the type, or null when none matches.
	/// </summary>
	private mManagerCategory GetManagerCategory (ManagerType type)
	{
		List <mManagerCategory> managerCategoryList = Singleton <cEconomyReader>.Instance.ManagerCategoryList;

		for (int i = 0; i < managerCategoryList.Count; i++)
		{
			if (managerCategoryList [i].ManagerType == type)
			{
				return managerCategoryList [i];
			}
		}

		return null;
	}

	private void IncrementManagerCount (ContinentID continentsID, RegionID regionID, ManagerType type)
	{
		string regionKey = continentsID + "-" + regionID;
		// A fresh count is used only when the region has no entry yet.
		mManagerCount managerCount = new mManagerCount ();

		if (_playerManagerCountDictionary.ContainsKey(regionKey))
			managerCount = _playerManagerCountDictionary[regionKey];

		if (type == ManagerType.Farmer)
			managerCount.FarmManagerCount++;

		else if (type == ManagerType.Tractor)
			managerCount.TractorManagerCount++;

		else if (type == ManagerType.MiniVan)
			managerCount.MinivanManagerCount++;

		// Puts the count back, adding the key on the first hire in the region.
		if (_playerManagerCountDictionary.ContainsKey(regionKey))
			_playerManagerCountDictionary[regionKey] = managerCount;
		else
			_playerManagerCountDictionary.Add(regionKey, managerCount);
	}

	/// <summary>
	/// Returns 0 when the region has no hires counted.
	/// </summary>
	private int GetManagerCount (ContinentID continentsID, RegionID regionID, ManagerType type)
	{
		string regionKey = continentsID + "-" + regionID;
		int count = 0;

		if (_playerManagerCountDictionary.ContainsKey (regionKey))
		{
			if (type == ManagerType.Farmer)
				count = _playerManagerCountDictionary [regionKey].FarmManagerCount;

			else if (type == ManagerType.Tractor)
				count = _playerManagerCountDictionary [regionKey].TractorManagerCount;

			else if (type == ManagerType.MiniVan)
				count = _playerManagerCountDictionary [regionKey].MinivanManagerCount;
		}

		return count;
	}

	public mManagerBoostInfo GetManagerBoostInfo (ManagerType type, ManagerRank rank)
	{
		string managerKey = type + "-" + rank;
		// A missing key makes the Dictionary indexer throw KeyNotFoundException.
		return _managerBoostInfoDictionay [managerKey];
	}

	public int GetManagerBoostTime (ManagerType type, ManagerRank rank)
	{
		string managerKey = type + "-" + rank;
		return _managerBoostInfoDictionay [managerKey].BoostTime;
	}

	public int GetManagerBoostReadyTime (ManagerType type, ManagerRank rank)
	{
		string managerKey = type + "-" + rank;
		return _managerBoostInfoDictionay [managerKey].ReadyTime;
	}

	/// <summary>
	/// UpgradeCost and any other boost type fall through to UpgradeCostDeduction.
	/// </summary>
	public float GetManagerBoostFactor (ManagerType type, ManagerRank rank, ManagerBoostType boostType)
	{
		string managerKey = type + "-" + rank;

		if (boostType == ManagerBoostType.LoadExpansion)
			return _managerBoostInfoDictionay [managerKey].LoadExpensionIncrease;

		else if (boostType == ManagerBoostType.MovementSpeed)
			return _managerBoostInfoDictionay [managerKey].WalkingSpeedMultiplier;

		else if (boostType == ManagerBoostType.WorkingSpeed)
			return _managerBoostInfoDictionay [managerKey].WorkingSpeedMultiplier;

		return _managerBoostInfoDictionay [managerKey].UpgradeCostDeduction;
	}
}

/// <summary>
/// One boost table row per manager type and rank, read through the "type-rank" key in cManager.
/// </summary>
public class mManagerBoostInfo
{
	ManagerType _managerType;
	ManagerRank _managerRank;
	int _boostTime;
	int _readyTime;
	float _upgradeCostDeduction;
	float _workingSpeedMultiplier;
	float _walkingSpeedMultiplier;
	float _loadExpensionIncrease;

	public mManagerBoostInfo()
	{
	}

	public mManagerBoostInfo (ManagerType managerType, ManagerRank managerRank, int boostTime, int readyTime, float upgradeCostDeduction, float workingSpeedMultiplier, float walkingSpeedMultiplier, float loadExpensionIncrease)
	{
		_managerType = managerType;
		_managerRank = managerRank;
		_boostTime = boostTime;
		_readyTime = readyTime;
		_upgradeCostDeduction = upgradeCostDeduction;
		_workingSpeedMultiplier = workingSpeedMultiplier;
		_walkingSpeedMultiplier = walkingSpeedMultiplier;
		_loadExpensionIncrease = loadExpensionIncrease;
	}

	public ManagerType ManagerType 
	{
		get { return _managerType; }
		set { _managerType = value; } 
	}

	public ManagerRank ManagerRank 
	{
		get { return _managerRank; }
		set { _managerRank = value; } 
	}

	public int BoostTime 
	{
		get { return _boostTime; }
		set { _boostTime = value; } 
	}

	public int ReadyTime 
	{
		get { return _readyTime; }
		set { _readyTime = value; } 
	}

	public float UpgradeCostDeduction 
	{
		get { return _upgradeCostDeduction; }
		set { _upgradeCostDeduction = value; } 
	}

	public float WorkingSpeedMultiplier 
	{
		get { return _workingSpeedMultiplier; }
		set { _workingSpeedMultiplier = value; } 
	}

	public float WalkingSpeedMultiplier 
	{
		get { return _walkingSpeedMultiplier; }
		set { _walkingSpeedMultiplier = value; } 
	}

	public float LoadExpensionIncrease 
	{
		get { return _loadExpensionIncrease; }
		set { _loadExpensionIncrease = value; } 
	}
}

/// <summary>
/// Per-type thresholds for the boost type roll, compared as upgrade cost, working speed, then
/// movement speed.
/// </summary>
public class mManagerCategory
{
	ManagerType _managerType;
	float _upgradeCostChance;
	float _workingSpeedBoostChance;
	float _movementSpeedBoostChance;
	float _loadExpansionChance;

	public mManagerCategory()
	{
	}

	public mManagerCategory (ManagerType managerType, float upgradeCostChance, float workingSpeedBoostChance, float movementSpeedBoostChance, float loadExpansionChance)
	{
		_managerType = managerType;
		_upgradeCostChance = upgradeCostChance;
		_workingSpeedBoostChance = workingSpeedBoostChance;
		_movementSpeedBoostChance = movementSpeedBoostChance;
		_loadExpansionChance = loadExpansionChance;
	}

	public ManagerType ManagerType 
	{
		get { return _managerType; }
		set { _managerType = value; } 
	}

	public float UpgradeCostChance 
	{
		get { return _upgradeCostChance; }
		set { _upgradeCostChance = value; } 
	}

	public float WorkingSpeedBoostChance 
	{
		get { return _workingSpeedBoostChance; }
		set { _workingSpeedBoostChance = value; } 
	}

	public float MovementSpeedBoostChance 
	{
		get { return _movementSpeedBoostChance; }
		set { _movementSpeedBoostChance = value; } 
	}

	public float LoadExpansionChance 
	{
		get { return _loadExpansionChance; }
		set { _loadExpansionChance = value; } 
	}
}

/// <summary>
/// One row per hire index; cManager multiplies all rows up to the current count.
/// </summary>
public class mManagerCost
{
	int _managerNumber;
	float _farmManagerMultiplier;
	float _tractorManagerMultiplier;
	float _minivanManagerMultiplier;

	public mManagerCost()
	{
	}

	public mManagerCost (int managerNumber, float farmManagerMultiplier, float tractorManagerMultiplier, float minivanManagerMultiplier)
	{
		_managerNumber = managerNumber;
		_farmManagerMultiplier = farmManagerMultiplier;
		_tractorManagerMultiplier = tractorManagerMultiplier;
		_minivanManagerMultiplier = minivanManagerMultiplier;
	}

	public int ManagerNumber 
	{
		get { return _managerNumber; }
		set { _managerNumber = value; } 
	}

	public float FarmManagerMultiplier 
	{
		get { return _farmManagerMultiplier; }
		set { _farmManagerMultiplier = value; } 
	}

	public float TractorManagerMultiplier 
	{
		get { return _tractorManagerMultiplier; }
		set { _tractorManagerMultiplier = value; } 
	}

	public float MinivanManagerMultiplier 
	{
		get { return _minivanManagerMultiplier; }
		set { _minivanManagerMultiplier = value; } 
	}
}

/// <summary>
/// Running hire counts for one region, raised per type on each hire.
/// </summary>
public class mManagerCount
{
	int _farmManagerCount;
	int _tractorManagerCount;
	int _minivanManagerCount;

	public mManagerCount()
	{
	}

	public mManagerCount (int farmManagerCount, int tractorManagerCount, int minivanManagerCount)
	{
		_farmManagerCount = farmManagerCount;
		_tractorManagerCount = tractorManagerCount;
		_minivanManagerCount = minivanManagerCount;
	}

	public int FarmManagerCount
	{
		get { return _farmManagerCount; }
		set { _farmManagerCount = value; } 
	}

	public int TractorManagerCount
	{
		get { return _tractorManagerCount; }
		set { _tractorManagerCount = value; } 
	}

	public int MinivanManagerCount
	{
		get { return _minivanManagerCount; }
		set { _minivanManagerCount = value; } 
	}
}

/// <summary>
/// Per-type rank thresholds; GetNextManager compares the roll with the executive value and then the
/// senior value.
/// </summary>
public class mManagerLevel
{
	ManagerType _managerType;
	float _exectiveChances;
	float _seniorChances;
	float _juniorChances;
  
	public mManagerLevel(){
	}

	public mManagerLevel (ManagerType managerType, float exectiveChances, float seniorChances, float juniorChances)
	{
		_managerType = managerType;
		_exectiveChances = exectiveChances;
		_seniorChances = seniorChances;
		_juniorChances = juniorChances;
	}

	public ManagerType ManagerType 
	{
		get { return _managerType; }
		set { _managerType = value; } 
	}

	public float ExectiveChances 
	{
		get { return _exectiveChances; }
		set { _exectiveChances = value; } 
	}

	public float SeniorChances 
	{
		get { return _seniorChances; }
		set { _seniorChances = value; } 
	}

	public float JuniorChances 
	{
		get { return _juniorChances; }
		set { _juniorChances = value; } 
	}
}
