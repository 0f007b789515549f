using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads the economy tables into the lists and dictionaries the controllers use. Each table is a
/// text asset in Resources (src/Resources/&lt;Name&gt;.txt): tab-separated, header row first, numbers
/// in invariant culture, enums by name. Level tables hold one row per band of levels between two
/// boost levels; Open expands them to one entry per level (list index = level - 1). Columns that
/// only number the rows (farm, slot, day, mission ID, cost column) are for people reading the
/// file: rows are taken in order.
/// </summary>
public class cEconomyReader : Singleton<cEconomyReader>
{
    #region Member Variables
    private List<mFarm> _farmLevelsList;
    private List<double> _farmCapacityList;
    private List<mFarmUnlock> _farmUnlockList;
    private List<mCostFactors> _farmCostFactorList;
    private List<mCostFactors> _tractorMinivanCostFactorList;
    private List<mTractor> _tractorLevelsList;
    private List<mMiniVan> _miniVanLevelsList;

    private Dictionary<string, mManagerBoostInfo> _managerBoostInfoDictionary;
    private List<mManagerCost> _managerCostList;
    private List<mManagerLevel> _managerLevelList;
    private List<mManagerCategory> _managerCategoryList;
    private List<string> _maleManagersNameList;
    private List<string> _femaleManagersNameList;

    private Dictionary<string, mRegionUnlockInfo> _regionUnlockInfoDictionary;

    private List<float> _spinWheelRewardsList;
    private List<mVideoAdsConfigs> _videoAdsConfigsList;
    private List<mVideoAdsReward> _videoAdsCommonRewardsList;
    private List<mVideoAdsReward> _videoAdsEpicRewardsList;
    private List<mPremiumBoost> _premiumBoostsList;
    private List<mGemPack> _gemPacksList;
    private List<mDailyBonusReward> _dailyBonusRewardsList;
    private List<mMission> _missionsList;
    #endregion

    #region Get n Set
    /// <summary>
    /// 800 levels. NextBoostLevel is the first level of the next band (801 at level 800),
    /// LastBoostLevel the first level of the level's own band.
    /// </summary>
    public List<mFarm> FarmLevelsList { get { return _farmLevelsList; } }

    /// <summary>
    /// Worker capacity factor of each farm, index = farm number - 1.
    /// </summary>
    public List<double> FarmCapacityList { get { return _farmCapacityList; } }

    /// <summary>
    /// Price of each farm, index = farm number - 1. A positive barrier cost means a bridge (with
    /// that cost and build time in seconds) stands before the farm.
    /// </summary>
    public List<mFarmUnlock> FarmUnlockList { get { return _farmUnlockList; } }

    public List<mCostFactors> FarmCostFactorList { get { return _farmCostFactorList; } }

    /// <summary>
    /// Column 0 prices the tractor, column 1 the mini van.
    /// </summary>
    public List<mCostFactors> TractorMinivanCostFactorList { get { return _tractorMinivanCostFactorList; } }

    /// <summary>
    /// 2000 levels, index = level - 1.
    /// </summary>
    public List<mTractor> TractorLevelsList { get { return _tractorLevelsList; } }

    /// <summary>
    /// 2000 levels, index = level - 1.
    /// </summary>
    public List<mMiniVan> MiniVanLevelsList { get { return _miniVanLevelsList; } }

    /// <summary>
    /// Keyed "Type-Rank", e.g. "Farmer-Senior".
    /// </summary>
    public Dictionary<string, mManagerBoostInfo> ManagerBoostInfoDictionary { get { return _managerBoostInfoDictionary; } }

    public List<mManagerCost> ManagerCostList { get { return _managerCostList; } }

    public List<mManagerLevel> ManagerLevelList { get { return _managerLevelList; } }

    public List<mManagerCategory> ManagerCategoryList { get { return _managerCategoryList; } }

    public List<string> MaleManagersNameList { get { return _maleManagersNameList; } }

    public List<string> FemaleManagersNameList { get { return _femaleManagersNameList; } }

    /// <summary>
    /// Keyed like cPlayer builds its keys: continentID + "-" + regionID, e.g. "Crops-Corn".
    /// </summary>
    public Dictionary<string, mRegionUnlockInfo> RegionUnlockInfoDictionary { get { return _regionUnlockInfoDictionary; } }

    /// <summary>
    /// The 8 wheel slots in cBoost.boostTypes order: gems for SuperCash slots, the multiplier for
    /// Multiplier slots, and a factor on idle cash per second for Cash slots.
    /// </summary>
    public List<float> SpinWheelRewardsList { get { return _spinWheelRewardsList; } }

    public List<mVideoAdsConfigs> VideoAdsConfigsList { get { return _videoAdsConfigsList; } }

    /// <summary>
    /// Rewards of a common video ad gift. RewardQuantity is a factor on idle cash per second
    /// (seconds of idle income); the probabilities of a list add up to 100.
    /// </summary>
    public List<mVideoAdsReward> VideoAdsCommonRewardsList { get { return _videoAdsCommonRewardsList; } }

    /// <summary>
    /// Rewards of an epic video ad gift, read like the common ones.
    /// </summary>
    public List<mVideoAdsReward> VideoAdsEpicRewardsList { get { return _videoAdsEpicRewardsList; } }

    /// <summary>
    /// The boosts the shop sells for gems. An EarningMultiplier boost multiplies earnings for Time
    /// seconds; an InstantCash boost pays Time seconds of idle cash at once.
    /// </summary>
    public List<mPremiumBoost> PremiumBoostsList { get { return _premiumBoostsList; } }

    public List<mGemPack> GemPacksList { get { return _gemPacksList; } }

    /// <summary>
    /// One reward per day, index = day - 1, 7 days.
    /// </summary>
    public List<mDailyBonusReward> DailyBonusRewardsList { get { return _dailyBonusRewardsList; } }

    /// <summary>
    /// Missions in the order they are given, index = ID.
    /// </summary>
    public List<mMission> MissionsList { get { return _missionsList; } }
    #endregion

    #region Public Methods
    /// <summary>
    /// Reads every table again, so it may run on each load.
    /// </summary>
    public void Open()
    {
        LoadFarms();
        LoadVehicles();
        LoadManagers();
        LoadRegions();
        LoadRewards();
    }
    #endregion

    #region Loading
    private void LoadFarms()
    {
        _farmLevelsList = new List<mFarm>();
        foreach (string[] row in ReadTable("FarmLevels"))
        {
            int startLevel = ToInt(row[0]);
            int endLevel = ToInt(row[1]);
            for (int level = startLevel; level <= endLevel; level++)
            {
                double workerCapacity = ToDouble(row[5]) * level;
                _farmLevelsList.Add(new mFarm(level, ToInt(row[2]), ToInt(row[3]), workerCapacity / 4, workerCapacity, ToDouble(row[4]), endLevel + 1, startLevel));
            }
        }

        _farmCapacityList = new List<double>();
        foreach (string[] row in ReadTable("FarmCapacity"))
        {
            _farmCapacityList.Add(ToDouble(row[1]));
        }

        _farmUnlockList = new List<mFarmUnlock>();
        foreach (string[] row in ReadTable("FarmUnlock"))
        {
            _farmUnlockList.Add(new mFarmUnlock(ToInt(row[0]), ToDouble(row[1]), ToInt(row[2]), ToDouble(row[3])));
        }

        _farmCostFactorList = ReadCostFactors("FarmCostFactors");
    }

    private void LoadVehicles()
    {
        _tractorMinivanCostFactorList = ReadCostFactors("VehicleCostFactors");

        _tractorLevelsList = new List<mTractor>();
        foreach (string[] row in ReadTable("TractorLevels"))
        {
            int startLevel = ToInt(row[0]);
            int endLevel = ToInt(row[1]);
            for (int level = startLevel; level <= endLevel; level++)
            {
                double load = ToDouble(row[2]) * Math.Pow(ToDouble(row[3]), level - startLevel);
                _tractorLevelsList.Add(new mTractor(level, load, load / ToDouble(row[4]), ToDouble(row[5]), endLevel + 1));
            }
        }

        _miniVanLevelsList = new List<mMiniVan>();
        foreach (string[] row in ReadTable("MiniVanLevels"))
        {
            int startLevel = ToInt(row[0]);
            int endLevel = ToInt(row[1]);
            for (int level = startLevel; level <= endLevel; level++)
            {
                double load = ToDouble(row[2]) * Math.Pow(ToDouble(row[3]), level - startLevel);
                _miniVanLevelsList.Add(new mMiniVan(level, load, load / ToDouble(row[4]), ToInt(row[5]), ToFloat(row[6]), endLevel + 1));
            }
        }
    }

    private void LoadManagers()
    {
        _managerBoostInfoDictionary = new Dictionary<string, mManagerBoostInfo>();
        foreach (string[] row in ReadTable("ManagerBoostInfo"))
        {
            ManagerType type = ToEnum<ManagerType>(row[0]);
            ManagerRank rank = ToEnum<ManagerRank>(row[1]);
            _managerBoostInfoDictionary[type + "-" + rank] = new mManagerBoostInfo(type, rank, ToInt(row[2]), ToInt(row[3]), ToFloat(row[4]), ToFloat(row[5]), ToFloat(row[6]), ToFloat(row[7]));
        }

        _managerCostList = new List<mManagerCost>();
        foreach (string[] row in ReadTable("ManagerCost"))
        {
            _managerCostList.Add(new mManagerCost(ToInt(row[0]), ToFloat(row[1]), ToFloat(row[2]), ToFloat(row[3])));
        }

        _managerLevelList = new List<mManagerLevel>();
        foreach (string[] row in ReadTable("ManagerLevel"))
        {
            _managerLevelList.Add(new mManagerLevel(ToEnum<ManagerType>(row[0]), ToFloat(row[1]), ToFloat(row[2]), ToFloat(row[3])));
        }

        _managerCategoryList = new List<mManagerCategory>();
        foreach (string[] row in ReadTable("ManagerCategory"))
        {
            _managerCategoryList.Add(new mManagerCategory(ToEnum<ManagerType>(row[0]), ToFloat(row[1]), ToFloat(row[2]), ToFloat(row[3]), ToFloat(row[4])));
        }

        _maleManagersNameList = new List<string>();
        _femaleManagersNameList = new List<string>();
        foreach (string[] row in ReadTable("ManagerNames"))
        {
            _maleManagersNameList.Add(row[0]);
            _femaleManagersNameList.Add(row[1]);
        }
    }

    /// <summary>
    /// One row per region: its first unlock (prestige 0, the only one the game reads).
    /// </summary>
    private void LoadRegions()
    {
        _regionUnlockInfoDictionary = new Dictionary<string, mRegionUnlockInfo>();
        foreach (string[] row in ReadTable("RegionUnlockInfo"))
        {
            mRegionUnlockInfo regionUnlockInfo = new mRegionUnlockInfo();
            regionUnlockInfo.ContinentID = ToEnum<ContinentID>(row[0]);
            regionUnlockInfo.RegionID = ToEnum<RegionID>(row[1]);
            regionUnlockInfo.RegionName = row[2];
            regionUnlockInfo.RegionPrestigeList.Add(new mRegionPrestige(ToDouble(row[3]), ToFloat(row[4])));
            _regionUnlockInfoDictionary.Add(regionUnlockInfo.ContinentID + "-" + regionUnlockInfo.RegionID, regionUnlockInfo);
        }
    }

    private void LoadRewards()
    {
        _spinWheelRewardsList = new List<float>();
        foreach (string[] row in ReadTable("SpinWheelRewards"))
        {
            _spinWheelRewardsList.Add(ToFloat(row[1]));
        }

        _videoAdsConfigsList = new List<mVideoAdsConfigs>();
        foreach (string[] row in ReadTable("VideoAdsConfigs"))
        {
            mVideoAdsConfigs configs = new mVideoAdsConfigs();
            configs.commonRewardPercentage = ToFloat(row[0]);
            configs.epicRewardPercentage = ToFloat(row[1]);
            configs.maxPerSession = ToInt(row[2]);
            configs.maxPerFarm = ToInt(row[3]);
            _videoAdsConfigsList.Add(configs);
        }

        _videoAdsCommonRewardsList = new List<mVideoAdsReward>();
        _videoAdsEpicRewardsList = new List<mVideoAdsReward>();
        foreach (string[] row in ReadTable("VideoAdsRewards"))
        {
            mVideoAdsReward reward = new mVideoAdsReward();
            reward.RewardQuantity = ToFloat(row[1]);
            reward.Probability = ToFloat(row[2]);
            if (row[0] == "Epic")
                _videoAdsEpicRewardsList.Add(reward);
            else
                _videoAdsCommonRewardsList.Add(reward);
        }

        _premiumBoostsList = new List<mPremiumBoost>();
        foreach (string[] row in ReadTable("PremiumBoosts"))
        {
            _premiumBoostsList.Add(new mPremiumBoost(ToInt(row[0]), ToEnum<BoostType>(row[1]), ToFloat(row[2]), ToFloat(row[3]), ToFloat(row[4]), ToInt(row[5])));
        }

        _gemPacksList = new List<mGemPack>();
        foreach (string[] row in ReadTable("GemPacks"))
        {
            _gemPacksList.Add(new mGemPack { ProductID = row[0], Gems = ToInt(row[1]) });
        }

        _dailyBonusRewardsList = new List<mDailyBonusReward>();
        foreach (string[] row in ReadTable("DailyBonusRewards"))
        {
            _dailyBonusRewardsList.Add(new mDailyBonusReward { Type = ToEnum<RewardType>(row[1]), Amount = ToDouble(row[2]) });
        }

        _missionsList = new List<mMission>();
        foreach (string[] row in ReadTable("Missions"))
        {
            _missionsList.Add(new mMission
            {
                Category = ToEnum<MissionCategory>(row[1]),
                PrimaryValue = ToDouble(row[2]),
                SecondaryValue = ToInt(row[3]),
                RewardType = ToEnum<RewardType>(row[4]),
                RewardAmount = ToDouble(row[5])
            });
        }
    }

    /// <summary>
    /// Rows of one tier (StartLevel, EndLevel) follow each other, one per column in column order:
    /// StartLevel, EndLevel, column number (1-based), InitialCost, CostMultiplier.
    /// </summary>
    private List<mCostFactors> ReadCostFactors(string tableName)
    {
        List<mCostFactors> costFactorsList = new List<mCostFactors>();
        mCostFactors costFactors = null;
        foreach (string[] row in ReadTable(tableName))
        {
            int startLevel = ToInt(row[0]);
            if (costFactors == null || costFactors.StartLevel != startLevel)
            {
                costFactors = new mCostFactors(startLevel, ToInt(row[1]));
                costFactorsList.Add(costFactors);
            }
            costFactors.InitialCost.Add(ToDouble(row[3]));
            costFactors.CostMultiplier.Add(ToDouble(row[4]));
        }
        return costFactorsList;
    }
    #endregion

    #region Table Reading
    /// <summary>
    /// The table's rows without its header row, each split at tabs. Blank lines are skipped.
    /// </summary>
    private List<string[]> ReadTable(string tableName)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(tableName);
        string[] lines = textAsset.text.Split('\n');
        List<string[]> rows = new List<string[]>();
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Length > 0)
            {
                rows.Add(line.Split('\t'));
            }
        }
        return rows;
    }

    private static int ToInt(string value)
    {
        return int.Parse(value, CultureInfo.InvariantCulture);
    }

    private static float ToFloat(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    private static double ToDouble(string value)
    {
        return double.Parse(value, CultureInfo.InvariantCulture);
    }

    private static T ToEnum<T>(string value)
    {
        return (T)Enum.Parse(typeof(T), value);
    }
    #endregion
}

/// <summary>
/// A gem pack of the shop: its store product ID and the gems it gives.
/// </summary>
public class mGemPack
{
    public string ProductID { get; set; }
    public int Gems { get; set; }
}

/// <summary>
/// The daily bonus of one day. Amount is gems for SuperCash and, for Cash, a factor on idle cash
/// per second (seconds of idle income, as the spin wheel's cash slots).
/// </summary>
public class mDailyBonusReward
{
    public RewardType Type { get; set; }
    public double Amount { get; set; }
}

/// <summary>
/// A mission: reach PrimaryValue in its category (farms owned, a farm's level, tractor or van
/// level, idle cash per second, crops unlocked, birds tapped, boosts applied). SecondaryValue
/// names what it applies to where the category needs it: the farm number for UpgradeFarm, the
/// RegionID value for UnlockCrop; else 0. Completing it pays RewardAmount of RewardType.
/// </summary>
public class mMission
{
    public MissionCategory Category { get; set; }
    public double PrimaryValue { get; set; }
    public int SecondaryValue { get; set; }
    public RewardType RewardType { get; set; }
    public double RewardAmount { get; set; }
}
