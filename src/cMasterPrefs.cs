/*
 * Stores and restores the player's game state through the key-value wrapper cPlayerPrefs, held by
 * one singleton that exposes it as cached properties and paired load/save methods. Most scalar
 * properties read the store on their first get and keep the result in a field that starts at a
 * sentinel (-1, None or false). Every set writes straight back to the store. Lists and
 * dictionaries are flattened into numbered keys plus a count key, and rebuilt by reading that
 * count and then each numbered entry. Initialize must run before any access, Open resets the
 * in-memory collections, and Close drops the store.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One shared instance whose fields cache stored values, so repeated gets skip the store until a
/// sentinel or empty collection forces a reload.
/// </summary>
public class cMasterPrefs : Singleton<cMasterPrefs>
{

    #region Private Variables

    /// <summary>
    /// Every read and write goes through this wrapper. It is null before Initialize and after
    /// Close, and any store access in that state throws NullReferenceException.
    /// </summary>
    private cPlayerPrefs _playerPrefs;

    /// <summary>
    /// Groups managers under a "Continent-Region" string that LoadPlayerManagers builds from each
    /// manager's own enums. For example, ContinentID.Crops and RegionID.Corn give "Crops-Corn".
    /// </summary>
    Dictionary<string, List<mPlayerManager>> _playerManagersDictionary;
    /// <summary>
    /// The key strings are stored and reloaded exactly as callers put them in. This class imposes
    /// no format on them.
    /// </summary>
    Dictionary<string, mManagerCount> _playerManagerCountDictionary;

    private List<mStoreRecipt> _pendingPurchase;

    private mPlayer _player;

    private List<mContinent> _continentsList;

    private List<mPremiumBoost> _premiumBoostInventory;
    private List<mPlayerPremiumBoost> _playerPremiumBoostInventory;

    /// <summary>
    /// -1 means not yet read. If the stored value is itself -1, the getter reads the store again on
    /// each get.
    /// </summary>
    private int _nextManagerID = -1;
    private double _superCash = -1;

    /// <summary>
    /// These flags cache only true. While a field is false its getter reads the store again, so a
    /// false value is never held in memory between gets.
    /// </summary>
    private bool _isMusicOn;
    private bool _isSoundOn;
    private bool _isNotificationOn;
    private bool _isRateUsComplete;
    private bool _isTutorialComplete;
    private bool _storySeen;
    private bool _isDataCleared;

    /// <summary>
    /// None means not yet read. The getter then parses the stored enum name.
    /// </summary>
    private ContinentID _currentContinentID = ContinentID.None;
    private RegionID _currentRegionID = RegionID.None;

    /// <summary>
    /// Each of these ints uses -1 to mean not yet read. SessionCount ignores this and reads the
    /// store on every get.
    /// </summary>
    private int _lastGamePlayTime = -1;
    private int _currentNewpaperIndex = -1;
    private int _currentRateUsShowCount = -1;
    private int _sessionCount = -1;
    private int _dailyBonusTime = -1;
    private int _dailyBonusClaimDay = -1;
    private int _bridgeUnlockDeltaTime = -1;
    private int _gemsPurchaseCount = -1;
    private int _coinsPurchaseCount = -1;
    private int _currentMissionId = -1;

    private bool _gameAnalyticsInitialSourceSent;

    #endregion

    #region INITIALIZE

    public override void Initialize()
    {
        // Creates the store wrapper. It must run before any property or load/save call, because
        // none of them check for null.
        _playerPrefs = new cPlayerPrefs();
    }

    public void Open()
    {
        InitializeLists();
    }

    /// <summary>
    /// Replaces the collections with empty ones. The dictionary and continent getters treat empty
    /// as unloaded and reload from the store on their next get. _pendingPurchase is non-null
    /// afterwards, so its getter does not load stored receipts.
    /// </summary>
    void InitializeLists()
    {
        _playerManagersDictionary = new Dictionary<string, List<mPlayerManager>>();
        _playerManagerCountDictionary = new Dictionary<string, mManagerCount>();
        _continentsList = new List<mContinent>();

        _pendingPurchase = new List<mStoreRecipt>();
    }

    public void Close()
    {
        // After this, store access throws until Initialize runs again. Cached fields keep their
        // values, so getters past their sentinel still return data.
        _playerPrefs = null;
    }

    #endregion


    #region Lists

    public List<mStoreRecipt> PendingPurchase
    {
        get
        {
            // Loads only when the field is null. After Open the field is an empty list, so stored
            // receipts are not read through this getter while it stays non-null.
            if (_pendingPurchase == null)
            {
                _pendingPurchase = GetPendingPurchase();
            }
            return _pendingPurchase;
        }
        set
        {
            // Replacing the list rewrites the count and every receipt at positions 0..Count-1.
            _pendingPurchase = value;
            SavePendingPurchases(_pendingPurchase);
        }
    }

    public Dictionary<string, List<mPlayerManager>> PlayerManagersDictionary
    {
        get
        {
            // Empty counts as unloaded. When the store also holds no managers, every get reads the
            // count key again and builds a new empty dictionary.
            if (_playerManagersDictionary == null || _playerManagersDictionary.Count == 0)
            {
                _playerManagersDictionary = LoadPlayerManagers();
            }
            return _playerManagersDictionary;
        }
        set
        {
            // Writes every manager to flat slot numbers, so the dictionary's keys themselves are
            // not stored (see SavePlayerManagers).
            _playerManagersDictionary = value;
            SavePlayerManagers(_playerManagersDictionary);
        }
    }

    public Dictionary<string, mManagerCount> PlayerManagerCountDictionary
    {
        get
        {
            // Same empty-means-unloaded rule as the manager dictionary.
            if (_playerManagerCountDictionary == null || _playerManagerCountDictionary.Count == 0)
            {
                _playerManagerCountDictionary = LoadPlayerManagersCount();
            }
            return _playerManagerCountDictionary;
        }
        set
        {
            _playerManagerCountDictionary = value;
            SavePlayerManagersCount(_playerManagerCountDictionary);
        }
    }

    #endregion

    #region Player

    public mPlayer Player
    {
        get
        {
            // Built once by LoadPlayer, which goes through the SuperCash, continent, region and
            // continent-list properties.
            if (_player == null)
            {
                _player = LoadPlayer();
            }
            return _player;
        }
        set
        {
            // Persisting goes through SavePlayer, which assigns each backing property in turn.
            _player = value;
            SavePlayer(_player);
        }
    }

    public double SuperCash
    {
        get
        {
            // Reads the stored double once. A missing key gives 0.
            if (_superCash == -1)
            {
                _superCash = _playerPrefs.GetDouble("PLAYER_KEY_SUPER_CASH", 0);
            }
            return _superCash;
        }
        set
        {
            _superCash = value;
            _playerPrefs.SetDouble("PLAYER_KEY_SUPER_CASH", _superCash);
        }
    }

    public ContinentID CurrentContinentID
    {
        get
        {
            if (_currentContinentID == ContinentID.None)
            {
                // The ID is stored as its enum name and defaults to Crops. Enum.Parse throws
                // ArgumentException if the stored text is not a defined ContinentID name.
                string cId = _playerPrefs.GetString("PLAYER_CURRENT_SELECTED_CONTINENT", ContinentID.Crops.ToString());
                _currentContinentID = (ContinentID)System.Enum.Parse(typeof(ContinentID), cId);
            }
            return _currentContinentID;
        }
        set
        {
            _currentContinentID = value;
            _playerPrefs.SetString("PLAYER_CURRENT_SELECTED_CONTINENT", _currentContinentID.ToString());
        }
    }

    public RegionID CurrentRegionID
    {
        get
        {
            if (_currentRegionID == RegionID.None)
            {
                // Stored by name with Corn as the default. An unknown stored name makes Enum.Parse
                // throw.
                string rId = _playerPrefs.GetString("PLAYER_CURRENT_SELECTED_REGION", RegionID.Corn.ToString());
                _currentRegionID = (RegionID)System.Enum.Parse(typeof(RegionID), rId);
            }
            return _currentRegionID;
        }
        set
        {
            _currentRegionID = value;
            _playerPrefs.SetString("PLAYER_CURRENT_SELECTED_REGION", _currentRegionID.ToString());
        }
    }

    #endregion

    #region Continents
    public List<mContinent> ContinentsList
    {
        get
        {
            // Empty counts as unloaded, so an empty stored tree is reloaded on each get.
            if (_continentsList == null || _continentsList.Count == 0)
            {
                _continentsList = LoadContinents();
            }
            return _continentsList;
        }
        set
        {
            _continentsList = value;
            SaveContinents(_continentsList);
        }
    }
    #endregion

    #region Manager

    public int NextManagerID
    {
        get
        {
            if (_nextManagerID == -1)
            {
                // A missing key starts manager IDs at 1. The setter persists each new value
                // immediately.
                _nextManagerID = _playerPrefs.GetInt("PLAYER_KEY_NEXT_MANAGER_ID", 1);
            }
            return _nextManagerID;
        }
        set
        {
            _nextManagerID = value;
            _playerPrefs.SetInt("PLAYER_KEY_NEXT_MANAGER_ID", _nextManagerID);
        }
    }

    /// <summary>
    /// Rebuilds the counts from entries 0..count-1. Each entry's key string and its three counts
    /// share one index suffix, so index 2 reads "PLAYER_MANAGERSCOUNT_KEY_CONTINENT_REGION_ID2" and
    /// the matching "...FARM_COUNT2". A missing count keeps the value a new mManagerCount starts
    /// with. Dictionary.Add throws on a repeated key, so two entries with the same stored key stop
    /// the load.
    /// </summary>
    Dictionary<string, mManagerCount> LoadPlayerManagersCount()
    {
        int mDictionaryCount = _playerPrefs.GetInt("PLAYER_MANAGERSCOUNT_KEY_COUNT", 0);
        Dictionary<string, mManagerCount> playerManagerCountDictionary = new Dictionary<string, mManagerCount>();
        for (int mIndex = 0; mIndex < mDictionaryCount; mIndex++)
        {
            mManagerCount managerCount = new mManagerCount();
            string key = _playerPrefs.GetString("PLAYER_MANAGERSCOUNT_KEY_CONTINENT_REGION_ID" + mIndex, string.Empty);
            managerCount.FarmManagerCount = _playerPrefs.GetInt("PLAYER_MANAGERSCOUNT_KEY_FARM_COUNT" + mIndex, managerCount.FarmManagerCount);
            managerCount.TractorManagerCount = _playerPrefs.GetInt("PLAYER_MANAGERSCOUNT_KEY_TRACTOR_COUNT" + mIndex, managerCount.TractorManagerCount);
            managerCount.MinivanManagerCount = _playerPrefs.GetInt("PLAYER_MANAGERSCOUNT_KEY_MINIVAN_COUNT" + mIndex, managerCount.MinivanManagerCount);
            playerManagerCountDictionary.Add(key, managerCount);
        }
        return playerManagerCountDictionary;
    }

    void SavePlayerManagersCount(Dictionary<string, mManagerCount> managersDictionary)
    {
        // The count is written first, then entries in the dictionary's enumeration order with
        // indices 0..Count-1, matching LoadPlayerManagersCount. Entries past a smaller new count
        // stay in the store but are never read again.
        _playerPrefs.SetInt("PLAYER_MANAGERSCOUNT_KEY_COUNT", managersDictionary.Count);
        int mIndex = 0;
        foreach (KeyValuePair<string, mManagerCount> entry in managersDictionary)
        {
            _playerPrefs.SetString("PLAYER_MANAGERSCOUNT_KEY_CONTINENT_REGION_ID" + mIndex, entry.Key);
            _playerPrefs.SetInt("PLAYER_MANAGERSCOUNT_KEY_FARM_COUNT" + mIndex, entry.Value.FarmManagerCount);
            _playerPrefs.SetInt("PLAYER_MANAGERSCOUNT_KEY_TRACTOR_COUNT" + mIndex, entry.Value.TractorManagerCount);
            _playerPrefs.SetInt("PLAYER_MANAGERSCOUNT_KEY_MINIVAN_COUNT" + mIndex, entry.Value.MinivanManagerCount);
            mIndex++;
        }
    }

    /// <summary>
    /// Reads managers from flat slots 0..count-1 and regroups them by a key built from each
    /// manager's stored continent and region. The grouping depends only on those stored IDs, not on
    /// the dictionary key the manager was saved under.
    /// </summary>
    Dictionary<string, List<mPlayerManager>> LoadPlayerManagers()
    {
        int mCount = _playerPrefs.GetInt("PLAYER_MANAGER_KEY_COUNT", 0);
        mPlayerManager playerManager;
        Dictionary<string, List<mPlayerManager>> playerManagerDictionary = new Dictionary<string, List<mPlayerManager>>();
        for (int i = 0; i < mCount; i++)
        {
            playerManager = new mPlayerManager();
            // A missing ID reads as -1 and a missing name as an empty string. Missing rank, type
            // and boost type fall back to Junior, Farmer and WorkingSpeed before parsing.
            playerManager.ID = _playerPrefs.GetInt("PLAYER_MANAGER_KEY_ID" + i, -1);
            playerManager.Name = _playerPrefs.GetString("PLAYER_MANAGER_KEY_NAME" + i, string.Empty);
            string rName = _playerPrefs.GetString("PLAYER_MANAGER_KEY_RANK" + i, ManagerRank.Junior.ToString());
            playerManager.Rank = (ManagerRank)System.Enum.Parse(typeof(ManagerRank), rName);
            string tName = _playerPrefs.GetString("PLAYER_MANAGER_KEY_TYPE" + i, ManagerType.Farmer.ToString());
            playerManager.Type = (ManagerType)System.Enum.Parse(typeof(ManagerType), tName);
            string bName = _playerPrefs.GetString("PLAYER_MANAGER_KEY_BOOST_TYPE" + i, ManagerBoostType.WorkingSpeed.ToString());
            playerManager.BoostType = (ManagerBoostType)System.Enum.Parse(typeof(ManagerBoostType), bName);
            playerManager.IsAssigned = _playerPrefs.GetBool("PLAYER_MANAGER_KEY_IS_ASSIGNED" + i, false);
            // A missing purchase cost defaults to 1.
            playerManager.PurchaseCost = _playerPrefs.GetDouble("PLAYER_MANAGER_KEY_PURCHASE_COST" + i, 1);
            // A missing time defaults to now. GetSystemTimeNow runs for every manager even when
            // the key exists, because the default argument is evaluated before the call.
            playerManager.BoostTime = _playerPrefs.GetInt("PLAYER_MANAGER_KEY_BOOST_TIME" + i, cUtils.Instance.GetSystemTimeNow());
            playerManager.ReadyTime = _playerPrefs.GetInt("PLAYER_MANAGER_KEY_READY_TIME" + i, cUtils.Instance.GetSystemTimeNow());
            string cIdName = _playerPrefs.GetString("PLAYER_MANAGER_KEY_CONTINENT_ID" + i, ContinentID.Crops.ToString());
            playerManager.ContinentsID = (ContinentID)System.Enum.Parse(typeof(ContinentID), cIdName);
            string rIdName = _playerPrefs.GetString("PLAYER_MANAGER_KEY_REGION_ID" + i, RegionID.Corn.ToString());
            playerManager.RegionID = (RegionID)System.Enum.Parse(typeof(RegionID), rIdName);

            // Enum values concatenate as their names, so a Crops/Corn manager lands under
            // "Crops-Corn".
            string regionKey = playerManager.ContinentsID + "-" + playerManager.RegionID;
            // Adds to an existing group or starts a new one. Writing the list back on the next
            // lines stores the same reference it already held.
            if (playerManagerDictionary.ContainsKey(regionKey))
            {
                List<mPlayerManager> list = playerManagerDictionary[regionKey];
                list.Add(playerManager);
                playerManagerDictionary[regionKey] = list;
            }
            else
            {
                List<mPlayerManager> list = new List<mPlayerManager>();
                list.Add(playerManager);
                playerManagerDictionary.Add(regionKey, list);
            }
        }
        return playerManagerDictionary;
    }

    /// <summary>
    /// Flattens all groups into one run of slots, where slotOffset counts managers already written.
    /// With groups of 2 and then 3 managers, the first group fills slots 0-1, the second fills 2-4,
    /// and the stored count becomes 5.
    /// </summary>
    void SavePlayerManagers(Dictionary<string, List<mPlayerManager>> playerManagerList)
    {
        int slotOffset = 0;
        foreach (KeyValuePair<string, List<mPlayerManager>> mItem in playerManagerList)
        {
            List<mPlayerManager> mValue = mItem.Value;
            for (int mValueIndex = 0; mValueIndex < mValue.Count; mValueIndex++)
            {
                UpdatePlayerManager(mValue[mValueIndex], mValueIndex + slotOffset);
            }
            slotOffset += mValue.Count;
        }

        // The total is written after all slots, so it covers exactly the slots just filled. Slots
        // above it from an earlier, larger save are left in place but ignored.
        _playerPrefs.SetInt("PLAYER_MANAGER_KEY_COUNT", slotOffset);
    }

    /// <summary>
    /// Writes one manager under slot index. Enums are stored by name so that the Enum.Parse calls
    /// in LoadPlayerManagers can read them back.
    /// </summary>
    void UpdatePlayerManager(mPlayerManager playerManager, int index)
    {
        _playerPrefs.SetInt("PLAYER_MANAGER_KEY_ID" + index, playerManager.ID);
        _playerPrefs.SetString("PLAYER_MANAGER_KEY_NAME" + index, playerManager.Name);
        _playerPrefs.SetString("PLAYER_MANAGER_KEY_RANK" + index, playerManager.Rank.ToString());
        _playerPrefs.SetString("PLAYER_MANAGER_KEY_TYPE" + index, playerManager.Type.ToString());
        _playerPrefs.SetString("PLAYER_MANAGER_KEY_BOOST_TYPE" + index, playerManager.BoostType.ToString());
        _playerPrefs.SetBool("PLAYER_MANAGER_KEY_IS_ASSIGNED" + index, playerManager.IsAssigned);
        _playerPrefs.SetDouble("PLAYER_MANAGER_KEY_PURCHASE_COST" + index, playerManager.PurchaseCost);
        _playerPrefs.SetInt("PLAYER_MANAGER_KEY_BOOST_TIME" + index, playerManager.BoostTime);
        _playerPrefs.SetInt("PLAYER_MANAGER_KEY_READY_TIME" + index, playerManager.ReadyTime);
        _playerPrefs.SetString("PLAYER_MANAGER_KEY_CONTINENT_ID" + index, playerManager.ContinentsID.ToString());
        _playerPrefs.SetString("PLAYER_MANAGER_KEY_REGION_ID" + index, playerManager.RegionID.ToString());
    }

    public void SetCashRewardAdTime(int time)
    {
        _playerPrefs.SetInt("CASH_REWARD_AD_TIME", time);
    }

    public int GetCashRewardAdTime()
    {
        // Returns the current system time when no ad time has been stored.
        return _playerPrefs.GetInt("CASH_REWARD_AD_TIME", cUtils.Instance.GetSystemTimeNow());
    }

    public bool GetFirstTimeManagersBoosted()
    {
        // A missing flag reads as true.
        return _playerPrefs.GetBool("FIRST_TIME_MANAGERS_BOOSTED", true);
    }

    public void SetFirstTimeManagersBoosted(bool enabled)
    {
        _playerPrefs.SetBool("FIRST_TIME_MANAGERS_BOOSTED", enabled);
    }

    #endregion

    #region Premium Boost

    public List<mPremiumBoost> PremiumBoostsInventory
    {
        get
        {
            // Empty counts as unloaded, so an empty inventory is reloaded on each get.
            if (_premiumBoostInventory == null || _premiumBoostInventory.Count == 0)
            {
                _premiumBoostInventory = LoadPremiumBoostsInventory();
            }
            return _premiumBoostInventory;
        }
        set
        {
            _premiumBoostInventory = value;
            // The save reads the field just assigned, so the new list is what gets written.
            SavePremiumBoostsInventory();
        }
    }

    public List<mPlayerPremiumBoost> PlayerPremiumBoostsInventory
    {
        get
        {
            if (_playerPremiumBoostInventory == null || _playerPremiumBoostInventory.Count == 0)
            {
                _playerPremiumBoostInventory = LoadPlayerPremiumBoostsInventory();
            }
            return _playerPremiumBoostInventory;
        }
        set
        {
            _playerPremiumBoostInventory = value;
            SavePlayerPremiumBoostsInventory();
        }
    }

    /// <summary>
    /// Assigns the field as well as returning the list, so the getter's assignment stores the same
    /// list object.
    /// </summary>
    List<mPremiumBoost> LoadPremiumBoostsInventory()
    {
        _premiumBoostInventory = new List<mPremiumBoost>();
        int pboostCount = _playerPrefs.GetInt("PREMIUM_BOOST_INVENTORY_COUNT", 0);
        for (int i = 0; i < pboostCount; i++)
        {
            _premiumBoostInventory.Add(LoadPremiumBoost(i));
        }
        return _premiumBoostInventory;
    }

    /// <summary>
    /// Saves whatever list the field holds, not a parameter, so the field must be non-null. Entries
    /// are written before the count.
    /// </summary>
    public void SavePremiumBoostsInventory()
    {
        for (int i = 0; i < _premiumBoostInventory.Count; i++)
        {
            SavePremiumBoost(i);
        }

        _playerPrefs.SetInt("PREMIUM_BOOST_INVENTORY_COUNT", _premiumBoostInventory.Count);
    }

    mPremiumBoost LoadPremiumBoost(int boostIndex)
    {
        mPremiumBoost premiumBoost = new mPremiumBoost();

        premiumBoost.ID = _playerPrefs.GetInt("PREMIUM_BOOST_ID" + boostIndex, 0);
        // The type is stored as its int value. A missing entry falls back to 1 cast to BoostType.
        premiumBoost.Type = (BoostType)_playerPrefs.GetInt("PREMIUM_BOOST_TYPE" + boostIndex, 1);
        premiumBoost.Time = _playerPrefs.GetFloat("PREMIUM_BOOST_TIME" + boostIndex, 0);
        premiumBoost.Multiplier = _playerPrefs.GetFloat("PREMIUM_BOOST_MULTIPLIER" + boostIndex, 0);
        premiumBoost.Count = _playerPrefs.GetInt("PREMIUM_BOOST_COUNT" + boostIndex, 0);

        return premiumBoost;
    }

    void SavePremiumBoost(int boostIndex)
    {
        // boostIndex must be below the cached list's Count, or indexing throws.
        mPremiumBoost premiumBoost = _premiumBoostInventory[boostIndex];
        _playerPrefs.SetInt("PREMIUM_BOOST_ID" + boostIndex, premiumBoost.ID);
        _playerPrefs.SetInt("PREMIUM_BOOST_TYPE" + boostIndex, (int)premiumBoost.Type);
        _playerPrefs.SetFloat("PREMIUM_BOOST_TIME" + boostIndex, premiumBoost.Time);
        _playerPrefs.SetFloat("PREMIUM_BOOST_MULTIPLIER" + boostIndex, premiumBoost.Multiplier);
        _playerPrefs.SetInt("PREMIUM_BOOST_COUNT" + boostIndex, premiumBoost.Count);
    }

    #endregion

    #region General Settings Related

    public int LastGamePlayTime
    {
        get
        {
            if (_lastGamePlayTime == -1)
            {
                // The key ends with the current continent and region names, for example
                // "PLAYER_KEY_LAST_GAME_PLAY_TIME" + "Crops" + "Corn". The cached field holds only
                // one value, read from whichever continent and region are current at the first
                // get. A missing key gives now.
                _lastGamePlayTime = _playerPrefs.GetInt("PLAYER_KEY_LAST_GAME_PLAY_TIME" + CurrentContinentID + CurrentRegionID, cUtils.Instance.GetSystemTimeNow());
            }
            return _lastGamePlayTime;
        }
        set
        {
            // Only moves forward: a value not greater than the cached one is ignored. Before any
            // get the cache is -1, so any value above -1 is written.
            if (_lastGamePlayTime < value)
            {
                _lastGamePlayTime = value;
                _playerPrefs.SetInt("PLAYER_KEY_LAST_GAME_PLAY_TIME" + CurrentContinentID + CurrentRegionID, _lastGamePlayTime);
            }
        }
    }

    public bool IsMusicOn
    {
        get
        {
            if (!_isMusicOn)
            {
                // Music, sound and notifications all default to on when never stored.
                _isMusicOn = _playerPrefs.GetBool("PLAYER_KEY_MUSIC_ON", true);
            }
            return _isMusicOn;
        }
        set
        {
            _isMusicOn = value;
            _playerPrefs.SetBool("PLAYER_KEY_MUSIC_ON", _isMusicOn);
        }
    }

    public bool IsSoundOn
    {
        get
        {
            if (!_isSoundOn)
            {
                _isSoundOn = _playerPrefs.GetBool("PLAYER_KEY_SOUNDS_ON", true);
            }
            return _isSoundOn;
        }
        set
        {
            _isSoundOn = value;
            _playerPrefs.SetBool("PLAYER_KEY_SOUNDS_ON", _isSoundOn);
        }
    }

    public bool IsNotificationOn
    {
        get
        {
            if (!_isNotificationOn)
            {
                _isNotificationOn = _playerPrefs.GetBool("PLAYER_KEY_NOTIFICATION_ON", true);
            }
            return _isNotificationOn;
        }
        set
        {
            _isNotificationOn = value;
            _playerPrefs.SetBool("PLAYER_KEY_NOTIFICATION_ON", _isNotificationOn);
        }
    }

    public int CurrentNewpaperIndex
    {
        get
        {
            if (_currentNewpaperIndex == -1)
            {
                // A missing newspaper index starts at 0.
                _currentNewpaperIndex = _playerPrefs.GetInt("PLAYER_KEY_NEWSPAPER_INDEX", 0);
            }
            return _currentNewpaperIndex;
        }
        set
        {
            _currentNewpaperIndex = value;
            _playerPrefs.SetInt("PLAYER_KEY_NEWSPAPER_INDEX", _currentNewpaperIndex);
        }
    }

    public int CurrentRateUsShowCount
    {
        get
        {
            if (_currentRateUsShowCount == -1)
            {
                // A missing show count starts at 0.
                _currentRateUsShowCount = _playerPrefs.GetInt("PLAYER_RATE_US_SHOW_COUNT", 0);
            }
            return _currentRateUsShowCount;
        }
        set
        {
            _currentRateUsShowCount = value;
            _playerPrefs.SetInt("PLAYER_RATE_US_SHOW_COUNT", _currentRateUsShowCount);
        }
    }

    public bool IsRateUsComplete
    {
        get
        {
            if (!_isRateUsComplete)
            {
                // Rate-us, tutorial, story and data-cleared flags all default to false. Once true,
                // they are served from the cache.
                _isRateUsComplete = _playerPrefs.GetBool("PLAYER_RATE_US_COMPLETE", false);
            }
            return _isRateUsComplete;
        }
        set
        {
            _isRateUsComplete = value;
            _playerPrefs.SetBool("PLAYER_RATE_US_COMPLETE", _isRateUsComplete);
        }
    }

    public bool IsTutorialComplete
    {
        get
        {
            if (!_isTutorialComplete)
            {
                _isTutorialComplete = _playerPrefs.GetBool("IS_TUTORIAL_COMPLETE", false);
            }
            return _isTutorialComplete;
        }
        set
        {
            _isTutorialComplete = value;
            _playerPrefs.SetBool("IS_TUTORIAL_COMPLETE", _isTutorialComplete);
        }
    }

    public bool StorySeen
    {
        get
        {
            if (!_storySeen)
            {
                _storySeen = _playerPrefs.GetBool("STORY_SEEN", false);
            }
            return _storySeen;
        }
        set
        {
            _storySeen = value;
            _playerPrefs.SetBool("STORY_SEEN", _storySeen);
        }
    }

    public bool IsDataCleared
    {
        get
        {
            if (!_isDataCleared)
            {
                _isDataCleared = _playerPrefs.GetBool("IS_DATA_CLEARED", false);
            }
            return _isDataCleared;
        }
        set
        {
            _isDataCleared = value;
            _playerPrefs.SetBool("IS_DATA_CLEARED", _isDataCleared);
        }
    }

    public int SessionCount
    {
        get
        {
            // No caching: every get reads the store, and the field only mirrors the last read or
            // write.
            _sessionCount = _playerPrefs.GetInt("PLAYER_KEY_SESSION_COUNT", 0);
            return _sessionCount;
        }
        set
        {
            _sessionCount = value;
            _playerPrefs.SetInt("PLAYER_KEY_SESSION_COUNT", _sessionCount);
        }
    }

    public int DailyBonusClaimTime
    {
        get
        {
            if (_dailyBonusTime == -1)
            {
                // Returns int.MaxValue when no claim time has been stored.
                _dailyBonusTime = _playerPrefs.GetInt("PLAYER_KEY_DAILY_BONUS_CLAIM_TIME", int.MaxValue);
            }
            return _dailyBonusTime;
        }
        set
        {
            _dailyBonusTime = value;
            _playerPrefs.SetInt("PLAYER_KEY_DAILY_BONUS_CLAIM_TIME", _dailyBonusTime);
        }
    }

    public int DailyBonusClaimDay
    {
        get
        {
            if (_dailyBonusClaimDay == -1)
            {
                // A missing claim day starts at 1.
                _dailyBonusClaimDay = _playerPrefs.GetInt("PLAYER_KEY_DAILY_BONUS_CLAIM_DAY", 1);
            }
            return _dailyBonusClaimDay;
        }
        set
        {
            _dailyBonusClaimDay = value;
            _playerPrefs.SetInt("PLAYER_KEY_DAILY_BONUS_CLAIM_DAY", _dailyBonusClaimDay);
        }
    }

    public int BridgeUnlockDeltaTime
    {
        get
        {
            if (_bridgeUnlockDeltaTime == -1)
            {
                // Keyed by the current continent and region like LastGamePlayTime. The single
                // cached value comes from whichever pair was current at the first get.
                _bridgeUnlockDeltaTime = _playerPrefs.GetInt("PLAYER_KEY_BRIDGE_UNLOCK_DELTA_TIME" + CurrentContinentID + CurrentRegionID, 0);
            }
            return _bridgeUnlockDeltaTime;
        }
        set
        {
            _bridgeUnlockDeltaTime = value;
            _playerPrefs.SetInt("PLAYER_KEY_BRIDGE_UNLOCK_DELTA_TIME" + CurrentContinentID + CurrentRegionID, _bridgeUnlockDeltaTime);
        }
    }

    public int GemsPurchaseCount
    {
        get
        {
            if (_gemsPurchaseCount == -1)
            {
                // Both purchase counters default to 0.
                _gemsPurchaseCount = _playerPrefs.GetInt("PLAYER_KEY_GEMS_PURCHASE_COUNT", 0);
            }
            return _gemsPurchaseCount;
        }
        set
        {
            _gemsPurchaseCount = value;
            _playerPrefs.SetInt("PLAYER_KEY_GEMS_PURCHASE_COUNT", _gemsPurchaseCount);
        }
    }

    public int CoinsPurchaseCount
    {
        get
        {
            if (_coinsPurchaseCount == -1)
            {
                _coinsPurchaseCount = _playerPrefs.GetInt("PLAYER_KEY_COINS_PURCHASE_COUNT", 0);
            }
            return _coinsPurchaseCount;
        }
        set
        {
            _coinsPurchaseCount = value;
            _playerPrefs.SetInt("PLAYER_KEY_COINS_PURCHASE_COUNT", _coinsPurchaseCount);
        }
    }

    public bool GameAnalyticsInitialSourceSent
    {
        get
        {
            if (!_gameAnalyticsInitialSourceSent)
            {
                // Defaults to false. Once true, it stays cached.
                _gameAnalyticsInitialSourceSent = _playerPrefs.GetBool("PLAYER_KEY_GA_INITIAL_SOURCE_SENT", false);
            }
            return _gameAnalyticsInitialSourceSent;
        }
        set
        {
            _gameAnalyticsInitialSourceSent = value;
            _playerPrefs.SetBool("PLAYER_KEY_GA_INITIAL_SOURCE_SENT", _gameAnalyticsInitialSourceSent);
        }
    }
    #endregion

    #region Save/Load Operations
    /// <summary>
    /// Reads the same per-region key as LastGamePlayTime without touching its cache. A region with
    /// nothing stored returns now.
    /// </summary>
    public int GetLastGamePlayTime(ContinentID continentsID, RegionID regionID)
    {
        return _playerPrefs.GetInt("PLAYER_KEY_LAST_GAME_PLAY_TIME" + continentsID + regionID, cUtils.Instance.GetSystemTimeNow());
    }

    public void SetLastGamePlayTime(ContinentID continentsID, RegionID regionID, int value)
    {
        // Writes directly, with no forward-only check and no update to the LastGamePlayTime cache.
        _playerPrefs.SetInt("PLAYER_KEY_LAST_GAME_PLAY_TIME" + continentsID + regionID, value);
    }

    /// <summary>
    /// Persists by assigning each property, so each setter writes its own keys and the caches take
    /// the player's values. The continent list setter then writes the whole continent, region and
    /// farm tree.
    /// </summary>
    public void SavePlayer(mPlayer player)
    {
        SuperCash = player.SuperCash;
        CurrentRegionID = player.CurrentSelectedRegion;
        CurrentContinentID = player.CurrentSelectedContinent;
        ContinentsList = player.ContinentsList;
    }

    /// <summary>
    /// Continents go to positions 0..Count-1, each followed by its regions. The count is written
    /// last.
    /// </summary>
    public void SaveContinents(List<mContinent> continents)
    {
        for (int cIndex = 0; cIndex < continents.Count; cIndex++)
        {
            SaveContinent(continents[cIndex], cIndex);
        }
        _playerPrefs.SetInt("PLAYER_CONTINENT_KEY_COUNT", continents.Count);
    }

    public void SaveContinent(mContinent continent, int index)
    {
        // Continent name and cash are keyed by list position. The name then selects that
        // continent's region keys.
        _playerPrefs.SetString("PLAYER_CONTINENT_KEY_NAME" + index, continent.ContinentName);
        _playerPrefs.SetDouble("PLAYER_CONTINENT_KEY_CASH" + index, continent.Coins);
        SaveRegions(continent.ContinentName, continent.RegionList);
    }

    public void SaveRegions(string continentName, List<mRegion> regionsList)
    {
        for (int rIndex = 0; rIndex < regionsList.Count; rIndex++)
        {
            SaveRegion(continentName, rIndex, regionsList[rIndex]);
        }
        // The region count key ends with the continent name, so LoadRegions can find it from the
        // name alone.
        _playerPrefs.SetInt("PLAYER_CONTINENT_REGION_KEY_COUNT" + continentName, regionsList.Count);
    }

    /// <summary>
    /// Each key is a prefix plus the continent name plus the region's position. For example, the
    /// second region of a continent named Crops stores its cash under
    /// "PLAYER_REGION_KEY_CASHCrops1".
    /// </summary>
    public void SaveRegion(string continentName, int index, mRegion region)
    {
        _playerPrefs.SetString("PLAYER_REGION_KEY_NAME" + continentName + index, region.RegionName);
        _playerPrefs.SetDouble("PLAYER_REGION_KEY_CASH" + continentName + index, region.Coin);
        _playerPrefs.SetInt("PLAYER_REGION_TRACTOR_KEY_LEVEL" + continentName + index, region.PlayerTractor.Level);
        _playerPrefs.SetInt("PLAYER_REGION_TRACTOR_KEY_MANAGER_ID" + continentName + index, region.PlayerTractor.ManagerID);
        _playerPrefs.SetInt("PLAYER_REGION_MINI_VAN_KEY_LEVEL" + continentName + index, region.PlayerMiniVan.Level);
        _playerPrefs.SetInt("PLAYER_REGION_MINI_VAN_KEY_MANAGER_ID" + continentName + index, region.PlayerMiniVan.ManagerID);
        _playerPrefs.SetDouble("PLAYER_REGION_KEY_IDLE_CASH_PER_SECOND" + continentName + index, region.IdleCashPerSecond);
        _playerPrefs.SetFloat("PLAYER_REGION_KEY_REGION_MULTIPLIER" + continentName + index, region.RegionMultiplier);
        _playerPrefs.SetInt("PLAYER_REGION_KEY_REGION_PRESTIGE_INDEX" + continentName + index, region.RegionPrestigeIndex);

        // Farm keys combine the region name with the farm position and no continent name.
        SavePlayerFarms(region.RegionName, region.PlayerFarms);
    }

    public void SavePlayerFarms(string regionName, List<mPlayerFarm> playerFarms)
    {
        for (int i = 0; i < playerFarms.Count; i++)
        {
            _playerPrefs.SetInt("PLAYER_KEY_FARM_NUMBER" + regionName + i, playerFarms[i].FarmNumber);
            _playerPrefs.SetInt("PLAYER_KEY_FARM_LEVEL" + regionName + i, playerFarms[i].Level);
            _playerPrefs.SetInt("PLAYER_KEY_FARM_MANAGER_ID" + regionName + i, playerFarms[i].ManagerID);
        }
        _playerPrefs.SetInt("PLAYER_REGION_KEY_FARM_COUNT" + regionName, playerFarms.Count);
    }

    /// <summary>
    /// Builds a new mPlayer from the cached properties, each loading from the store on first use.
    /// Its ContinentsList is the same list object the cache holds.
    /// </summary>
    public mPlayer LoadPlayer()
    {
        mPlayer mloadplayer = new mPlayer();
        mloadplayer.SuperCash = SuperCash;
        mloadplayer.CurrentSelectedContinent = CurrentContinentID;
        mloadplayer.CurrentSelectedRegion = CurrentRegionID;
        mloadplayer.ContinentsList = ContinentsList;
        return mloadplayer;
    }

    public List<mContinent> LoadContinents()
    {
        List<mContinent> continentsList = new List<mContinent>();
        // The fallback is the new list's Count, which is 0.
        int continentCount = _playerPrefs.GetInt("PLAYER_CONTINENT_KEY_COUNT", continentsList.Count);
        for (int i = 0; i < continentCount; i++)
        {
            continentsList.Add(LoadContinent(i));
        }
        return continentsList;
    }

    public mContinent LoadContinent(int index)
    {
        mContinent mLoadContinent = new mContinent();
        // A missing name or cash keeps the value a new mContinent starts with. The loaded name is
        // then used to find the regions.
        mLoadContinent.ContinentName = _playerPrefs.GetString("PLAYER_CONTINENT_KEY_NAME" + index, mLoadContinent.ContinentName);
        mLoadContinent.Coins = _playerPrefs.GetDouble("PLAYER_CONTINENT_KEY_CASH" + index, mLoadContinent.Coins);
        mLoadContinent.RegionList = LoadRegions(mLoadContinent.ContinentName);
        return mLoadContinent;
    }

    public List<mRegion> LoadRegions(string continentName)
    {
        List<mRegion> regionsList = new List<mRegion>();
        int count = _playerPrefs.GetInt("PLAYER_CONTINENT_REGION_KEY_COUNT" + continentName, 0);
        for (int regionIndex = 0; regionIndex < count; regionIndex++)
        {
            regionsList.Add(LoadRegion(continentName, regionIndex));
        }
        return regionsList;
    }

    public mRegion LoadRegion(string continentName, int index)
    {
        mRegion region = new mRegion();
        // Every missing region field keeps the value a new mRegion, and its tractor and minivan,
        // start with.
        region.RegionName = _playerPrefs.GetString("PLAYER_REGION_KEY_NAME" + continentName + index, region.RegionName);
        region.Coin = _playerPrefs.GetDouble("PLAYER_REGION_KEY_CASH" + continentName + index, region.Coin);
        region.PlayerTractor.Level = _playerPrefs.GetInt("PLAYER_REGION_TRACTOR_KEY_LEVEL" + continentName + index, region.PlayerTractor.Level);
        region.PlayerTractor.ManagerID = _playerPrefs.GetInt("PLAYER_REGION_TRACTOR_KEY_MANAGER_ID" + continentName + index, region.PlayerTractor.ManagerID);
        region.PlayerMiniVan.Level = _playerPrefs.GetInt("PLAYER_REGION_MINI_VAN_KEY_LEVEL" + continentName + index, region.PlayerMiniVan.Level);
        region.PlayerMiniVan.ManagerID = _playerPrefs.GetInt("PLAYER_REGION_MINI_VAN_KEY_MANAGER_ID" + continentName + index, region.PlayerMiniVan.ManagerID);
        region.IdleCashPerSecond = _playerPrefs.GetDouble("PLAYER_REGION_KEY_IDLE_CASH_PER_SECOND" + continentName + index, region.IdleCashPerSecond);
        // A missing multiplier falls back to cPlayer's value for this continent and region name.
        // That call is made on every load, because the default argument is evaluated first.
        region.RegionMultiplier = _playerPrefs.GetFloat("PLAYER_REGION_KEY_REGION_MULTIPLIER" + continentName + index, cPlayer.Instance.GetRegionMultiplierInfo(continentName, region.RegionName));
        // A missing prestige index starts at 0.
        region.RegionPrestigeIndex = _playerPrefs.GetInt("PLAYER_REGION_KEY_REGION_PRESTIGE_INDEX" + continentName + index, 0);

        // Farms are looked up by the loaded region name, matching the keys SavePlayerFarms writes.
        region.PlayerFarms = LoadPlayerFarms(region.RegionName);
        return region;
    }

    public List<mPlayerFarm> LoadPlayerFarms(string regionName)
    {
        List<mPlayerFarm> playerFarms = new List<mPlayerFarm>();
        int playerFarmCount = _playerPrefs.GetInt("PLAYER_REGION_KEY_FARM_COUNT" + regionName, 0);
        mPlayerFarm playerFarm;
        for (int i = 0; i < playerFarmCount; i++)
        {
            playerFarm = new mPlayerFarm();
            // A missing farm number or level reads as 1, and a missing manager ID as -1.
            playerFarm.FarmNumber = _playerPrefs.GetInt("PLAYER_KEY_FARM_NUMBER" + regionName + i, 1);
            playerFarm.Level = _playerPrefs.GetInt("PLAYER_KEY_FARM_LEVEL" + regionName + i, 1);
            playerFarm.ManagerID = _playerPrefs.GetInt("PLAYER_KEY_FARM_MANAGER_ID" + regionName + i, -1);

            playerFarms.Add(playerFarm);
        }
        return playerFarms;
    }

    /// <summary>
    /// Updates one region's idle cash in the store and in the cached tree without rewriting
    /// anything else. The enum values are used as positions: the ContinentID value must equal the
    /// continent's index in _continentsList, and the RegionID value the region's index in its
    /// RegionList, matching the suffix SaveRegion wrote. The field is used directly, so the
    /// continents must already be loaded.
    /// </summary>
    public void SaveIdleCash(ContinentID continentsID, RegionID regionID, string continentName, double cashPerSecond)
    {
        int cIndex = (int)continentsID;
        int rIndex = (int)regionID;
        _playerPrefs.SetDouble("PLAYER_REGION_KEY_IDLE_CASH_PER_SECOND" + continentName + rIndex, cashPerSecond);
        _continentsList[cIndex].RegionList[rIndex].IdleCashPerSecond = cashPerSecond;
    }

    /// <summary>
    /// Same position rules as SaveIdleCash, applied to a region's cash key and its cached Coin.
    /// </summary>
    public void SaveRegionCoins(ContinentID continentsID, RegionID regionID, string continentName, double coin)
    {
        int cIndex = (int)continentsID;
        int rIndex = (int)regionID;
        _playerPrefs.SetDouble("PLAYER_REGION_KEY_CASH" + continentName + rIndex, coin);
        _continentsList[cIndex].RegionList[rIndex].Coin = coin;
    }

    /// <summary>
    /// The continent cash key uses the enum value as its position, the way SaveContinent uses the
    /// list index. The cached continent at that index is updated to match.
    /// </summary>
    public void SaveContinentCoins(ContinentID continentsID, double coin)
    {
        int cIndex = (int)continentsID;
        _playerPrefs.SetDouble("PLAYER_CONTINENT_KEY_CASH" + cIndex, coin);
        _continentsList[cIndex].Coins = coin;
    }

    /// <summary>
    /// Writes the count first, then each receipt at 0..Count-1. The price goes through an int cast,
    /// dropping any fraction, and GetPendingPurchase reads it back as uint.
    /// </summary>
    public void SavePendingPurchases(List<mStoreRecipt> receipts)
    {
        _playerPrefs.SetInt("KEY_PENDING_PURCHASE_COUNT", receipts.Count);
        for (int rIndex = 0; rIndex < receipts.Count; rIndex++)
        {
            _playerPrefs.SetString("KEY_RECIPT_IAP" + rIndex, receipts[rIndex].Receipt);
            _playerPrefs.SetString("KEY_SIGNATURE_IAP" + rIndex, receipts[rIndex].Signature);
            _playerPrefs.SetString("KEY_CURRENCY_CODE_IAP" + rIndex, receipts[rIndex].CurrencyCode);
            _playerPrefs.SetInt("KEY_PURCHASE_PRICE_IAP" + rIndex, (int)receipts[rIndex].PurchasePrice);
            _playerPrefs.SetString("KEY_PRODUCT_ID_IAP" + rIndex, receipts[rIndex].ProductID);
        }
    }

    /// <summary>
    /// Missing text fields become empty strings and a missing price becomes 0. The result is a new
    /// list, not the cached field.
    /// </summary>
    public List<mStoreRecipt> GetPendingPurchase()
    {
        List<mStoreRecipt> storeList = new List<mStoreRecipt>();
        int storeCount = _playerPrefs.GetInt("KEY_PENDING_PURCHASE_COUNT", 0);
        mStoreRecipt mItem = null;
        for (int i = 0; i < storeCount; i++)
        {
            mItem = new mStoreRecipt();

            mItem.Receipt = _playerPrefs.GetString("KEY_RECIPT_IAP" + i, string.Empty);
            mItem.Signature = _playerPrefs.GetString("KEY_SIGNATURE_IAP" + i, string.Empty);
            mItem.CurrencyCode = _playerPrefs.GetString("KEY_CURRENCY_CODE_IAP" + i, string.Empty);
            mItem.PurchasePrice = (uint)_playerPrefs.GetInt("KEY_PURCHASE_PRICE_IAP" + i, 0);
            mItem.ProductID = _playerPrefs.GetString("KEY_PRODUCT_ID_IAP" + i, string.Empty);

            storeList.Add(mItem);
        }
        return storeList;
    }

    /// <summary>
    /// Skips receipts already present by List.Contains, and rewrites the full stored list after
    /// each addition. The field is used directly, so it must be non-null, which Open ensures.
    /// </summary>
    public void AddPendingPurchase(mStoreRecipt recipt)
    {
        if (!_pendingPurchase.Contains(recipt))
        {
            _pendingPurchase.Add(recipt);
            SavePendingPurchases(_pendingPurchase);
        }
    }

    /// <summary>
    /// Rewrites the stored list only when something was actually removed.
    /// </summary>
    public void RemovePendingPurchase(mStoreRecipt recipt)
    {
        if (_pendingPurchase.Contains(recipt))
        {
            _pendingPurchase.Remove(recipt);
            SavePendingPurchases(_pendingPurchase);
        }
    }


    /// <summary>
    /// A new empty list makes the stored count 0. The old receipt keys remain, but they are no
    /// longer read.
    /// </summary>
    public void RemoveAllPendingPurchases()
    {
        _pendingPurchase = new List<mStoreRecipt>();
        SavePendingPurchases(_pendingPurchase);
    }

    /// <summary>
    /// Each continent/region pair has three keys, for example "PLAYER_KEY_BARRIER_UNLOCK" + Crops +
    /// Corn. Unset time and cooldown read as -1, and an unset unlocked flag reads as false.
    /// </summary>
    public mBarrierUnlock GetBarrierUnlock(ContinentID continentsID, RegionID regionID)
    {
        mBarrierUnlock barrierUnlock = new mBarrierUnlock();
        barrierUnlock.ContinentsID = continentsID;
        barrierUnlock.RegionID = regionID;

        string key = "PLAYER_KEY_BARRIER_UNLOCK" + continentsID + regionID;
        barrierUnlock.UnlockTime = _playerPrefs.GetInt(key, -1);
        key = "PLAYER_KEY_IS_BARRIER_UNLOCKED" + continentsID + regionID;
        barrierUnlock.IsUnlocked = _playerPrefs.GetBool(key, false);
        key = "PLAYER_KEY_BARRIER_AD_COOLDOWN" + continentsID + regionID;
        barrierUnlock.AdCoolDownTime = _playerPrefs.GetInt(key, -1);
        return barrierUnlock;
    }

    public void SaveBarrierUnlock(mBarrierUnlock barrierUnlock)
    {
        // Uses the same key scheme as GetBarrierUnlock, so a saved object reloads field for field.
        string key = "PLAYER_KEY_BARRIER_UNLOCK" + barrierUnlock.ContinentsID + barrierUnlock.RegionID;
        _playerPrefs.SetInt(key, barrierUnlock.UnlockTime);
        key = "PLAYER_KEY_IS_BARRIER_UNLOCKED" + barrierUnlock.ContinentsID + barrierUnlock.RegionID;
        _playerPrefs.SetBool(key, barrierUnlock.IsUnlocked);
        key = "PLAYER_KEY_BARRIER_AD_COOLDOWN" + barrierUnlock.ContinentsID + barrierUnlock.RegionID;
        _playerPrefs.SetInt(key, barrierUnlock.AdCoolDownTime);
    }

    /// <summary>
    /// Resets the unlock time to -1 and the flag to false. The ad cooldown key keeps its stored
    /// value.
    /// </summary>
    public void DeleteBarrierUnlock(mBarrierUnlock barrierUnlock)
    {
        string key = "PLAYER_KEY_BARRIER_UNLOCK" + barrierUnlock.ContinentsID + barrierUnlock.RegionID;
        _playerPrefs.SetInt(key, -1);
        key = "PLAYER_KEY_IS_BARRIER_UNLOCKED" + barrierUnlock.ContinentsID + barrierUnlock.RegionID;
        _playerPrefs.SetBool(key, false);
    }

    public void SaveBoost(mPlayerBoost playerBoost)
    {
        // The multiplier and end time are keyed by the boost's continent and region names.
        _playerPrefs.SetInt("PLAYER_KEY_BOOST_MULTIPLIER" + playerBoost.ContinentID + playerBoost.RegionID, playerBoost.BoostMultiplier);
        _playerPrefs.SetInt("PLAYER_KEY_BOOST_END_TIME" + playerBoost.ContinentID + playerBoost.RegionID, playerBoost.BoostEndTime);
    }

    public mPlayerBoost LoadBoost(ContinentID continentsID, RegionID regionID)
    {
        mPlayerBoost playerBoost = new mPlayerBoost();
        playerBoost.ContinentID = continentsID;
        playerBoost.RegionID = regionID;

        // Missing values keep what a new mPlayerBoost starts with.
        playerBoost.BoostMultiplier = _playerPrefs.GetInt("PLAYER_KEY_BOOST_MULTIPLIER" + playerBoost.ContinentID + playerBoost.RegionID, playerBoost.BoostMultiplier);
        playerBoost.BoostEndTime = _playerPrefs.GetInt("PLAYER_KEY_BOOST_END_TIME" + playerBoost.ContinentID + playerBoost.RegionID, playerBoost.BoostEndTime);

        return playerBoost;
    }

    public void SaveStarterPackStartTime(int startTime)
    {
        _playerPrefs.SetInt("PLAYER_STARTER_PACK_START_TIME", startTime);
    }

    public int LoadStarterPackStartTime(int startTime)
    {
        // The argument is only the fallback, returned when no start time has been stored.
        return _playerPrefs.GetInt("PLAYER_STARTER_PACK_START_TIME", startTime);
    }

    public bool LoadStarterPackCompleted()
    {
        // A missing flag reads as false.
        return _playerPrefs.GetBool("PLAYER_STARTER_PACK_COMPLETE", false);
    }

    public void SaveStarterPackCompleted(bool isCompleted)
    {
        _playerPrefs.SetBool("PLAYER_STARTER_PACK_COMPLETE", isCompleted);
    }

    /// <summary>
    /// Assigns the field as well as returning it, like LoadPremiumBoostsInventory.
    /// </summary>
    List<mPlayerPremiumBoost> LoadPlayerPremiumBoostsInventory()
    {
        _playerPremiumBoostInventory = new List<mPlayerPremiumBoost>();
        int pboostCount = _playerPrefs.GetInt("PLAYER_PREMIUM_BOOST_INVENTORY_COUNT", 0);
        for (int i = 0; i < pboostCount; i++)
        {
            _playerPremiumBoostInventory.Add(LoadPlayerPremiumBoost(i));
        }
        return _playerPremiumBoostInventory;
    }

    /// <summary>
    /// Saves the cached field, which must be non-null. The count is written after the entries.
    /// </summary>
    public void SavePlayerPremiumBoostsInventory()
    {
        for (int i = 0; i < _playerPremiumBoostInventory.Count; i++)
        {
            SavePlayerPremiumBoost(i);
        }

        _playerPrefs.SetInt("PLAYER_PREMIUM_BOOST_INVENTORY_COUNT", _playerPremiumBoostInventory.Count);
    }

    mPlayerPremiumBoost LoadPlayerPremiumBoost(int boostIndex)
    {
        mPlayerPremiumBoost premiumBoost = new mPlayerPremiumBoost();

        // A missing multiplier or end time reads as 0.
        premiumBoost.BoostMultiplier = _playerPrefs.GetInt("PLAYER_PREMIUM_BOOST_MULTIPLIER" + boostIndex, 0);
        premiumBoost.BoostEndTime = _playerPrefs.GetInt("PLAYER_PREMIUM_BOOST_END_TIME" + boostIndex, 0);

        return premiumBoost;
    }

    /// <summary>
    /// boostIndex must be below the cached list's Count.
    /// </summary>
    void SavePlayerPremiumBoost(int boostIndex)
    {
        mPlayerPremiumBoost premiumBoost = _playerPremiumBoostInventory[boostIndex];
        _playerPrefs.SetInt("PLAYER_PREMIUM_BOOST_END_TIME" + boostIndex, premiumBoost.BoostEndTime);
        _playerPrefs.SetInt("PLAYER_PREMIUM_BOOST_MULTIPLIER" + boostIndex, premiumBoost.BoostMultiplier);
    }

    public bool IsHudViewunLocked(HudUnlockButtonType viewID)
    {
        // Keeps one flag per HUD enum member, keyed by its int value. Every view reads as locked
        // until UnLockHudView sets its flag.
        return _playerPrefs.GetBool("PLAYER_KEY_HUD_UNLOCKS" + (int)viewID, false);
    }

    public void UnLockHudView(HudUnlockButtonType viewID)
    {
        _playerPrefs.SetBool("PLAYER_KEY_HUD_UNLOCKS" + (int)viewID, true);
    }

    public string GetAnalyticsURLDev()
    {
        // Returns the stored address, or the built-in default when none has been stored.
        return _playerPrefs.GetString("PMS_ANALYTICS_DEV_URL", "https://sqs.us-east-1.amazonaws.com/000000000000/DevAnalytics");
    }

    public void SetAnalyticsURLDev(string val)
    {
        _playerPrefs.SetString("PMS_ANALYTICS_DEV_URL", val);
    }

    public string GetAnalyticsURLLive()
    {
        // When nothing is stored, this falls back to the same default string as the dev getter.
        return _playerPrefs.GetString("PMS_ANALYTICS_LIVE_URL", "https://sqs.us-east-1.amazonaws.com/000000000000/DevAnalytics");
    }

    public void SetAnalyticsURLLive(string val)
    {
        _playerPrefs.SetString("PMS_ANALYTICS_LIVE_URL", val);
    }

    public bool GetAnalyticsEnable()
    {
        // Analytics defaults to enabled.
        return _playerPrefs.GetBool("PMS_ANALYTICS_ENABLE", true);
    }

    public void SetAnalyticsEnable(bool enabled)
    {
        _playerPrefs.SetBool("PMS_ANALYTICS_ENABLE", enabled);
    }

    public bool GetInterstatialsEnable()
    {
        // Interstitials default to disabled.
        return _playerPrefs.GetBool("INTERSTATIALS_ENABLE", false);
    }

    public void SetInterstatialsEnable(bool enabled)
    {
        _playerPrefs.SetBool("INTERSTATIALS_ENABLE", enabled);
    }

    public int GetSpinWheelTime()
    {
        // Returns now when no spin has been recorded.
        return _playerPrefs.GetInt("LAST_SPIN_WHEEL_TIME", cUtils.Instance.GetSystemTimeNow());
    }

    public void SetSpinWheelTime(int time)
    {
        _playerPrefs.SetInt("LAST_SPIN_WHEEL_TIME", time);
    }

    public int GetSpinWheelInterval()
    {
        // The cooldown defaults to 120 when no value is stored.
        return _playerPrefs.GetInt("SPIN_WHEEL_COOLDOWN_TIME", 120);
    }

    public void SetSpinWheelInterval(int interval)
    {
        _playerPrefs.SetInt("SPIN_WHEEL_COOLDOWN_TIME", interval);
    }


    // --- Birds
    public int GetBirdMinSpawnTime()
    {
        // The bird spawn minimum and maximum both default to 90, so the range is one value until
        // one of them is stored.
        return _playerPrefs.GetInt("BIRD_MIN_SPAWN_INTERVAL", 90);
    }

    public void SetBirdMinSpawnTime(int interval)
    {
        _playerPrefs.SetInt("BIRD_MIN_SPAWN_INTERVAL", interval);
    }

    public int GetBirdMaxSpawnTime()
    {
        return _playerPrefs.GetInt("BIRD_MAX_SPAWN_INTERVAL", 90);
    }

    public void SetBirdMaxSpawnTime(int interval)
    {
        _playerPrefs.SetInt("BIRD_MAX_SPAWN_INTERVAL", interval);
    }

    // --- Birds End
    // --- Gifts
    public int GetGiftMinSpawnTime()
    {
        // Gift spawn bounds default to a minimum of 90 and a maximum of 150.
        return _playerPrefs.GetInt("GIFT_MIN_SPAWN_INTERVAL", 90);
    }

    public void SetGiftMinSpawnTime(int val)
    {
        _playerPrefs.SetInt("GIFT_MIN_SPAWN_INTERVAL", val);
    }

    public int GetGiftMaxSpawnTime()
    {
        return _playerPrefs.GetInt("GIFT_MAX_SPAWN_INTERVAL", 150);
    }

    public void SetGiftMaxSpawnTime(int val)
    {
        _playerPrefs.SetInt("GIFT_MAX_SPAWN_INTERVAL", val);
    }

    // --- Gifts End
    public void SaveMissionState(mPlayerMission mission)
    {
        // Each mission's progress, completed flag and claimed flag are stored under keys ending
        // with its ID.
        string key = "PLAYER_MISSION_CURRENT_VALUE" + mission.ID;
        _playerPrefs.SetDouble(key, mission.CurrentPrimaryValue);
        key = "PLAYER_MISSION_COMPLETED" + mission.ID;
        _playerPrefs.SetBool(key, mission.Completed);
        key = "PLAYER_MISSION_CLAIMED" + mission.ID;
        _playerPrefs.SetBool(key, mission.Claimed);
    }

    public mPlayerMission LoadMissionState(int id)
    {
        // Returns a new object for the given ID. Missing progress reads as 0, and missing
        // completed or claimed flags as false.
        mPlayerMission playerMission = new mPlayerMission();
        playerMission.ID = id;
        string key = "PLAYER_MISSION_CURRENT_VALUE" + id;
        playerMission.CurrentPrimaryValue = _playerPrefs.GetDouble(key, 0);
        key = "PLAYER_MISSION_COMPLETED" + id;
        playerMission.Completed = _playerPrefs.GetBool(key, false);
        key = "PLAYER_MISSION_CLAIMED" + id;
        playerMission.Claimed = _playerPrefs.GetBool(key, false);
        return playerMission;
    }

    public int CurrentMissionID
    {
        get
        {
            if (_currentMissionId == -1)
            {
                // A missing current mission ID starts at 0. Note that a stored -1 would be re-read
                // on every get.
                _currentMissionId = _playerPrefs.GetInt("PLAYER_CURRENT_MISSION_ID", 0);
            }
            return _currentMissionId;
        }
        set
        {
            _currentMissionId = value;
            _playerPrefs.SetInt("PLAYER_CURRENT_MISSION_ID", _currentMissionId);
        }
    }

    public bool CurrentMissionBarState
    {
        // Read and written straight through the store, with no cache.
        get { return _playerPrefs.GetBool("PLAYER_CURRENT_MISSION_BAR_STATE", false); }
        set { _playerPrefs.SetBool("PLAYER_CURRENT_MISSION_BAR_STATE", value); }
    }

    public GameLanguage CurrentLanguage
    {
        // Always returns EN. The setter discards its value and stores nothing.
        get { return GameLanguage.EN; }
        set { }
    }
    #endregion
}
