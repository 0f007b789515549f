/*
 * Tracks and changes the player's game progress, held in an mPlayer model: continents and their
 * regions, coins per continent, premium currency, farms, tractor and minivan levels and managers,
 * barrier unlocks and boosts. Open must run first, because it loads the model and the region
 * unlock table that the other members read. Mutators change the model in memory and then write the
 * change to cMasterPrefs. Where coins or idle income change, they also refresh the HUD or raise
 * static events. Continents and regions are found by casting ContinentID and RegionID to list
 * indexes, so list positions must match the enum values. A region's idle income is the smallest of
 * its farm, tractor and minivan rates, scaled by boosts.
 */
using UnityEngine;
using System.Collections.Generic;

public class cPlayer : Singleton<cPlayer>
{
    public delegate void PlayerCoinsChange    ();
    /// <summary>
    /// Static events, so subscribers stay attached independently of the singleton instance until
    /// ResetAllEvents clears them.
    /// </summary>
    public static event PlayerCoinsChange OnPlayerCoinsChange;
    public static event PlayerCoinsChange OnPlayerIdleCoinsChange;

    private mPlayer _player;
    /// <summary>
    /// Region unlock data keyed "continent-region" (for example "Crops-Corn" when built from the
    /// enum names), taken from cEconomyReader in Open.
    /// </summary>
    private Dictionary<string, mRegionUnlockInfo> _regionUnlockInfoDictionary;

    /// <summary>
    /// Set only by StartTomatoUnlockTutorial in this class; it stops CheckForTomatoCropUnlock from
    /// starting the tutorial a second time while this instance lives.
    /// </summary>
    private bool tutorialInProgress;

    /// <summary>
    /// Dropping every handler lets listeners from an earlier scene or session stop being called;
    /// callers must subscribe again afterwards.
    /// </summary>
    public static void ResetAllEvents()
    {
        OnPlayerCoinsChange = null;
        OnPlayerIdleCoinsChange = null;
    }


    #region GETTERS

    public mPlayer Player
    {
        get { return _player; }
    }

    /// <summary>
    /// The setter writes to both the live model and cMasterPrefs, so the selection is kept across
    /// sessions. Every overload without IDs acts on this continent.
    /// </summary>
    public ContinentID CurrentSelectedContinentID
    {
        get { return _player.CurrentSelectedContinent; }
        set {
            _player.CurrentSelectedContinent = value;
            Singleton<cMasterPrefs>.Instance.CurrentContinentID = value;
        }
    }
    public RegionID CurrentSelectedRegionID
    {
        get { return _player.CurrentSelectedRegion; }
        set {
            _player.CurrentSelectedRegion = value;
            Singleton<cMasterPrefs>.Instance.CurrentRegionID = value;
        }
    }
    /// <summary>
    /// Returns the prefs-held list itself, so adding to it (as ApplyPremiumBoost does) changes the
    /// stored inventory before it is saved.
    /// </summary>
    public List<mPlayerPremiumBoost> ActivePremiumBoosts
    {
        get { return Singleton<cMasterPrefs>.Instance.PlayerPremiumBoostsInventory; }
    }
    #endregion


    #region INITIALISATION
    /// <summary>
    /// The order matters: _player must be set before CheckForNewPlayer reads its continent list.
    /// CheckInitialGemSource reads SuperCash, which also needs the model. Each call counts as one
    /// new session.
    /// </summary>
    public void Open()
    {
        _player = Singleton<cMasterPrefs>.Instance.Player;
        _regionUnlockInfoDictionary = Singleton<cEconomyReader>.Instance.RegionUnlockInfoDictionary;
        CheckForNewPlayer();
        IncrementSession();

        CheckInitialGemSource();
    }

    /// <summary>
    /// Sends the starting gem balance to analytics once; the persisted flag stops it being sent
    /// again in later sessions.
    /// </summary>
    void CheckInitialGemSource()
    {
        if (!Singleton<cMasterPrefs>.Instance.GameAnalyticsInitialSourceSent)
        {
            Singleton<cGameAnalytics>.Instance.SendGemsResourceSourceEvent( (float)SuperCash, "Initial", "InitialGems");
            Singleton<cMasterPrefs>.Instance.GameAnalyticsInitialSourceSent = true;
        }        
    }

    /// <summary>
    /// A model with no continents is treated as a new player and gets the starting continent and
    /// region.
    /// </summary>
    void CheckForNewPlayer()
    {
        if (_player.ContinentsList.Count == 0)
        {
            AddFirstContinent();
        }
    }

    /// <summary>
    /// Coins are set before AddContinent adds the continent to the list. AddRegion then places the
    /// first region into the continent at the selected index, which defaults to Crops (index 0) on
    /// a fresh mPlayer.
    /// </summary>
    void AddFirstContinent()
    {
        mContinent firstContinent = new mContinent();
        firstContinent.ContinentName = "Crop";

        mRegion firstRegion = new mRegion();
        firstRegion.RegionName = "Corn";

        firstContinent.Coins = 10;

        AddContinent(firstContinent);
        AddRegion(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, firstRegion);
    }

    /// <summary>
    /// After this, every member that reads _player throws NullReferenceException until Open runs
    /// again.
    /// </summary>
    public void Close()
    {
        _player = null;
    }
    #endregion


    #region CONTINENTS
    /// <summary>
    /// The continent's list index becomes its ContinentID, so continents must be added in enum
    /// order. The whole list is written back to prefs.
    /// </summary>
    public void AddContinent(mContinent continent)
    {
        _player.ContinentsList.Add(continent);
        Singleton<cMasterPrefs>.Instance.ContinentsList = Player.ContinentsList;
    }

    /// <summary>
    /// A continent counts as unlocked when its enum value is below the list count. For example,
    /// with 2 continents, IDs 0 and 1 are unlocked.
    /// </summary>
    public bool IsContinentUnlocked(ContinentID continentID)
    {
        int index = (int)continentID;

        if (index < _player.ContinentsList.Count)
            return true;
        else
            return false;
    }

    public int GetUnlockContinentsCount()
    {
        return _player.ContinentsList.Count;
    }

    public ContinentID GetLastUnlockedContinent()
    {
        return (ContinentID)(_player.ContinentsList.Count - 1);
    }

    public List<mContinent> GetUnlockContinents()
    {
        return _player.ContinentsList;
    }
    #endregion
    #region GEM

    /// <summary>
    /// Setting this property persists the value but does not update the HUD; AddSuperCash and
    /// SubtractSuperCash do both.
    /// </summary>
    public double SuperCash
    {
        get { return _player.SuperCash; }
        set
        {
            _player.SuperCash = value;
            Singleton<cMasterPrefs>.Instance.SuperCash = _player.SuperCash;
        }
    }

    public void AddSuperCash(int superCash)
    {
        _player.SuperCash += superCash;
        Singleton<cMasterPrefs>.Instance.SuperCash = _player.SuperCash;
        Singleton<cHUD>.Instance.UpdateSuperCash(_player.SuperCash);
    }

    /// <summary>
    /// Subtracts the amount without checking the balance, then persists it and shows the new total.
    /// </summary>
    public void SubtractSuperCash(double superCash)
    {
        _player.SuperCash -= superCash;
        Singleton<cMasterPrefs>.Instance.SuperCash = _player.SuperCash;
        Singleton<cHUD>.Instance.UpdateSuperCash(_player.SuperCash);
    }

    #endregion
    #region REGIONS
    public bool IsBarrierUnlocking()
    {
        return IsBarrierUnlocking(CurrentSelectedContinentID, CurrentSelectedRegionID);
    }

	/// <summary>
	/// UnlockTime above -1 means a countdown is running; -1 or less means none is.
	/// </summary>
	public bool IsBarrierUnlocking(ContinentID continentsID, RegionID regionID)
    {
		return Singleton<cMasterPrefs>.Instance.GetBarrierUnlock(continentsID, regionID).UnlockTime > -1;
    }

    public mBarrierUnlock GetBarrierUnlock()
    {
		return GetBarrierUnlock(CurrentSelectedContinentID, CurrentSelectedRegionID);
    }

    public int GetBarrierUnlockTime()
    {
		return GetBarrierUnlock(CurrentSelectedContinentID, CurrentSelectedRegionID).UnlockTime;
    }

    public bool GetBarrierState()
    {
		return GetBarrierUnlock(CurrentSelectedContinentID, CurrentSelectedRegionID).IsUnlocked;
    }

	/// <summary>
	/// Returns the object held by cMasterPrefs. Callers change it and then pass it to
	/// SaveBarrierUnlock to store the change.
	/// </summary>
	public mBarrierUnlock GetBarrierUnlock(ContinentID continentsID, RegionID regionID)
    {
		return Singleton<cMasterPrefs>.Instance.GetBarrierUnlock(continentsID, regionID);
    }

	/// <summary>
	/// The time is cut without clamping. For example, 100 seconds left minus 300 gives -200, which
	/// IsBarrierUnlocking then reads as not unlocking. The ad cooldown becomes an absolute end
	/// time: now 1000 plus 300 gives 1300.
	/// </summary>
	public void ReduceBarrierUnlockTime(int timeInSeconds, int adCooldownTime,ContinentID continentsID, RegionID regionID)
    {
        mBarrierUnlock barrierUnlock = GetBarrierUnlock(continentsID, regionID);
        barrierUnlock.UnlockTime -= timeInSeconds;
		barrierUnlock.AdCoolDownTime = Singleton<cUtils>.Instance.GetSystemTimeNow() + adCooldownTime;
        Singleton<cMasterPrefs>.Instance.SaveBarrierUnlock(barrierUnlock);
    }

	public void ReduceBarrierUnlockTime(int timeInSeconds, int adCooldownTime = kGame.kBarrierAdCooldownTime)
    {
		ReduceBarrierUnlockTime(timeInSeconds, adCooldownTime, CurrentSelectedContinentID, CurrentSelectedRegionID);
    }

    public void SetBarrierUnlockState(mBarrierUnlock barrierUnlock)
    {
        Singleton<cMasterPrefs>.Instance.SaveBarrierUnlock(barrierUnlock);
    }
    /// <summary>
    /// Changes only the unlocked flag and keeps the current countdown. The overload below also sets
    /// UnlockTime.
    /// </summary>
    public void SetBarrierUnlockState(bool isUnlocked,  ContinentID continentsID, RegionID regionID)
    {
		mBarrierUnlock barrierUnlock = GetBarrierUnlock(continentsID, regionID);
        barrierUnlock.IsUnlocked = isUnlocked;
        Singleton<cMasterPrefs>.Instance.SaveBarrierUnlock(barrierUnlock);
    }

	public void SetBarrierUnlockState(bool isUnlocked, int unlockTime, ContinentID continentsID, RegionID regionID)
	{
		mBarrierUnlock barrierUnlock = GetBarrierUnlock(continentsID, regionID);
		barrierUnlock.IsUnlocked = isUnlocked;
		barrierUnlock.UnlockTime = unlockTime;
		Singleton<cMasterPrefs>.Instance.SaveBarrierUnlock(barrierUnlock);
	}

    /// <summary>
    /// Builds the key from the given name strings instead of enum names. Only the first prestige
    /// entry's multiplier is read, and a missing key gives a neutral 1.
    /// </summary>
    public float GetRegionMultiplierInfo(string continentName, string regionName)
    {
        string key = continentName + "-" + regionName;

        // Loads the table on demand, so this works even if it is called before Open has filled the
        // field.
        if (_regionUnlockInfoDictionary == null)
            _regionUnlockInfoDictionary = Singleton<cEconomyReader>.Instance.RegionUnlockInfoDictionary;

        if (_regionUnlockInfoDictionary.ContainsKey(key))
            return _regionUnlockInfoDictionary[key].RegionPrestigeList[0].RegionMultiplier;
        else
            return 1;
    }

    public float GetRegionMultiplier()
    {
        return GetRegionMultiplier(CurrentSelectedContinentID, CurrentSelectedRegionID);
    }

    public float GetRegionMultiplier(ContinentID continentsID, RegionID regionID)
    {
        return GetRegion(continentsID, regionID).RegionMultiplier;
    }

    public int GetRegionPrestigeIndex()
    {
       return GetRegionPrestigeIndex(CurrentSelectedContinentID, CurrentSelectedRegionID);
    }

    public int GetRegionPrestigeIndex(ContinentID continentsID, RegionID regionID)
    {
        return GetRegion(continentsID, regionID).RegionPrestigeIndex;
    }

    /// <summary>
    /// Indexes directly with no range check, so an ID that is not unlocked throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public mRegion GetRegion(ContinentID continentsID, RegionID regionID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;
        return _player.ContinentsList[continentIndex].RegionList[regionIndex];
    }

    /// <summary>
    /// The region's position in the continent's list becomes its RegionID, so regions must be added
    /// in enum order.
    /// </summary>
    public void AddRegion(ContinentID continentsID, mRegion region)
    {
        int continentIndex = (int)continentsID;
        _player.ContinentsList[continentIndex].RegionList.Add(region);
        Singleton<cMasterPrefs>.Instance.ContinentsList = Player.ContinentsList;
    }

    public void UpdateRegion(ContinentID continentsID, RegionID regionID, mRegion region)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;
        _player.ContinentsList[continentIndex].RegionList[regionIndex] = region;
        Singleton<cMasterPrefs>.Instance.ContinentsList = Player.ContinentsList;
    }

    /// <summary>
    /// Returns -1 for a locked continent. Because no region index is below -1, CheckRegionUnlocked
    /// then reports every region as locked.
    /// </summary>
    public int GetUnlockRegionCount(ContinentID continentsID)
    {
        int continentIndex = (int)continentsID;

        if (IsContinentUnlocked(continentsID))
            return _player.ContinentsList[continentIndex].RegionList.Count;
        else
            return -1;
    }

    public bool CheckRegionUnlocked(ContinentID continentsID, RegionID regionID)
    {
        int currentRegionCount = GetUnlockRegionCount(continentsID);

        return (int)regionID < currentRegionCount;
    }

    /// <summary>
    /// Both the cost and the name lookup key on the enum names joined by "-". They return -1 or an
    /// empty string when the table has no entry.
    /// </summary>
    public double GetRegionUnlockCost(ContinentID continentsID, RegionID regionID)
    {
        string key = continentsID + "-" + regionID;

        if (_regionUnlockInfoDictionary.ContainsKey(key))
            return _regionUnlockInfoDictionary[key].RegionPrestigeList[0].UnlockCost;
        else
            return -1;
    }

    public string GetRegionName(ContinentID continentsID, RegionID regionID)
    {
        string key = continentsID + "-" + regionID;

        if (_regionUnlockInfoDictionary.ContainsKey(key))
            return _regionUnlockInfoDictionary[key].RegionName;
        else
            return string.Empty;
    }

	public mRegionUnlockInfo GetRegionUnlockInfo(ContinentID continentsID, RegionID regionID)
    {
        string key = continentsID + "-" + regionID;

        if (_regionUnlockInfoDictionary.ContainsKey(key))
            return _regionUnlockInfoDictionary[key];
        else
			return null;
    }

    /// <summary>
    /// Walks RegionID values in the order Enum.GetValues returns them and takes the first one that
    /// is not unlocked. It returns null if every value is unlocked or if the first locked one has
    /// no table entry.
    /// </summary>
    public mRegionUnlockInfo GetNextRegionUnlockInfo(ContinentID continentID)
    {
        foreach (RegionID regionID in System.Enum.GetValues(typeof(RegionID)))
        {
            if (!CheckRegionUnlocked(continentID, regionID))
                return GetRegionUnlockInfo(continentID, regionID);
        }

        return null;
    }
    #endregion
    #region COINS
    public double GetTotalCoins()
    {
        return GetTotalCoins(CurrentSelectedContinentID);
    }

    public double GetTotalCoins(ContinentID continentsID)
    {
        int continentIndex = (int)continentsID;
        return _player.ContinentsList[continentIndex].Coins;
    }

    public void AddCoins(double coins)
    {
        AddCoins(CurrentSelectedContinentID, coins);
    }

    /// <summary>
    /// The order is: update the model, notify listeners, refresh the HUD, persist the coins, then
    /// check the tomato tutorial. Listeners therefore see the new total before it is saved.
    /// </summary>
    public void AddCoins(ContinentID continentsID, double coins)
    {
        int continentIndex = (int)continentsID;
        _player.ContinentsList[continentIndex].Coins += coins;
        double totalCoins = _player.ContinentsList[continentIndex].Coins;

        if (OnPlayerCoinsChange != null)
        {
            OnPlayerCoinsChange();
        }

        Singleton<cHUD>.Instance.UpdateTotalCash(totalCoins);

        SaveCoins(continentsID, totalCoins);
        // The tutorial check compares the selected continent's coins, not necessarily those of
        // continentsID.
        CheckForTomatoCropUnlock();
    }

    /// <summary>
    /// Works like AddCoins but never triggers the tomato unlock check.
    /// </summary>
    public void SubtractCoins(ContinentID continentsID, double coins)
    {
        int continentIndex = (int)continentsID;
        _player.ContinentsList[continentIndex].Coins -= coins;
        double totalCoins = GetTotalCoins(continentsID);

        if (OnPlayerCoinsChange != null)
        {
            OnPlayerCoinsChange();
        }

        Singleton<cHUD>.Instance.UpdateTotalCash(_player.ContinentsList[continentIndex].Coins);

        SaveCoins(continentsID, totalCoins);
    }

    /// <summary>
    /// Stores the given total under the given continent.
    /// </summary>
    public void SaveCoins(ContinentID continentsID, double coins)
    {
        Singleton<cMasterPrefs>.Instance.SaveContinentCoins(continentsID, coins);
    }
    #endregion
    #region FARMS
    /// <summary>
    /// Farms are saved per region under its RegionName, while vehicle changes save the continent's
    /// whole region list under ContinentName.
    /// </summary>
    public void AddPlayerFarm(ContinentID continentsID, RegionID regionID, mPlayerFarm playerFarm)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;
        _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms.Add(playerFarm);
        string regionName = _player.ContinentsList[continentIndex].RegionList[regionIndex].RegionName;
        Singleton<cMasterPrefs>.Instance.SavePlayerFarms(regionName, _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms);

        UpdateIdleCash();
    }

    public List<mPlayerFarm> GetPlayerFarms()
    {
        return GetPlayerFarms(CurrentSelectedContinentID, CurrentSelectedRegionID);
    }

    /// <summary>
    /// For a locked continent or region this returns a new empty list that is not stored. Adding to
    /// it has no lasting effect.
    /// </summary>
    public List<mPlayerFarm> GetPlayerFarms(ContinentID continentsID, RegionID regionID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;

        if (continentIndex < _player.ContinentsList.Count && regionIndex < _player.ContinentsList[continentIndex].RegionList.Count)
            return _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms;
        else
            return new List<mPlayerFarm>();
    }

    /// <summary>
    /// Replaces the list instead of clearing it, so any reference to the old list still holds the
    /// removed farms. Unlike the other farm mutators, this one does not refresh idle cash.
    /// </summary>
    public void RemoveAllFarms(ContinentID continentsID, RegionID regionID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;
        _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms = new List<mPlayerFarm>();
        string regionName = _player.ContinentsList[continentIndex].RegionList[regionIndex].RegionName;
        Singleton<cMasterPrefs>.Instance.SavePlayerFarms(regionName, _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms);
    }

    public void UpdatePlayerFarm(ContinentID continentsID, RegionID regionID, int farmIndex, mPlayerFarm playerFarm)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;
        _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms[farmIndex] = playerFarm;
        string regionName = _player.ContinentsList[continentIndex].RegionList[regionIndex].RegionName;
        Singleton<cMasterPrefs>.Instance.SavePlayerFarms(regionName, _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms);

        UpdateIdleCash();
    }

    /// <summary>
    /// cFarm receives the added levels and the level before the increase, so the call must come
    /// before the += below. For example, it gets (3, 5) before the farm becomes level 8.
    /// </summary>
    public void UpdatePlayerFarm(ContinentID continentsID, RegionID regionID, int farmIndex, int farmLevel)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;

        Singleton<cFarm>.Instance.UpdateSuperCashOnUpgrade(farmLevel, _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms[farmIndex].Level);

        _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms[farmIndex].Level += farmLevel;
        string regionName = _player.ContinentsList[continentIndex].RegionList[regionIndex].RegionName;
        Singleton<cMasterPrefs>.Instance.SavePlayerFarms(regionName, _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms);

        UpdateIdleCash();
    }
    #endregion

    #region TRACTOR
    public int GetTractorManagerID()
    {
        return  GetTractorManagerID(CurrentSelectedContinentID, CurrentSelectedRegionID);
    }

    /// <summary>
    /// Returns -1 both when the tractor has no manager and when the continent or region is not
    /// unlocked.
    /// </summary>
    public int GetTractorManagerID(ContinentID continentsID, RegionID regionID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;

        if (continentIndex < _player.ContinentsList.Count && regionIndex < _player.ContinentsList[continentIndex].RegionList.Count)
            return _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerTractor.ManagerID;
        else
            return -1;
    }

    public int GetTractorLevel()
    {
        return GetTractorLevel(CurrentSelectedContinentID, CurrentSelectedRegionID);
    }

    public int GetTractorLevel(ContinentID continentsID, RegionID regionID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;

        if (continentIndex < _player.ContinentsList.Count && regionIndex < _player.ContinentsList[continentIndex].RegionList.Count)
            return _player.ContinentsList[continentIndex].RegionList[regionIndex].TractorLevel;
        else
            return -1;
    }

    /// <summary>
    /// The cost hook receives the level before the upgrade. The mission update receives the level
    /// after it.
    /// </summary>
    public void UpgradeTractorLevel(ContinentID continentsID, RegionID regionID, int tractorLevel)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;

        Singleton<cTractor>.Instance.UpdateSuperCashOnUpgrade(tractorLevel, GetTractorLevel(continentsID, regionID));
        _player.ContinentsList[continentIndex].RegionList[regionIndex].TractorLevel += tractorLevel;

        Singleton<cMasterPrefs>.Instance.SaveRegions(_player.ContinentsList[continentIndex].ContinentName, _player.ContinentsList[continentIndex].RegionList);

        UpdateIdleCash();

        eMissionEvents.UpdateCollectionLevelMission(GetTractorLevel(continentsID, regionID));
    }

    public mPlayerTractor GetPlayerTractorObject(ContinentID continentsID, RegionID regionID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;
        return _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerTractor;
    }

    public void SetPlayerTractorObject(ContinentID continentsID, RegionID regionID, mPlayerTractor playerTractor)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;
        _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerTractor = playerTractor;

        Singleton<cMasterPrefs>.Instance.SaveRegions(_player.ContinentsList[continentIndex].ContinentName, _player.ContinentsList[continentIndex].RegionList);
        UpdateIdleCash();
    }

    public void AssignTractorManager(ContinentID continentsID, RegionID regionID, int managerID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;
        _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerTractor.ManagerID = managerID;

        Singleton<cManager>.Instance.AssignManager(continentsID, regionID, managerID);
        Singleton<cMasterPrefs>.Instance.SaveRegions(_player.ContinentsList[continentIndex].ContinentName, _player.ContinentsList[continentIndex].RegionList);
        UpdateIdleCash();
    }

    /// <summary>
    /// The current ManagerID must be passed to cManager before it is overwritten with -1, the value
    /// meaning "no manager".
    /// </summary>
    public void UnassignTractorManager(ContinentID continentsID, RegionID regionID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;

        Singleton<cManager>.Instance.UnassignManager(continentsID, regionID, _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerTractor.ManagerID);

        _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerTractor.ManagerID = -1;

        Singleton<cMasterPrefs>.Instance.SaveRegions(_player.ContinentsList[continentIndex].ContinentName, _player.ContinentsList[continentIndex].RegionList);

        UpdateIdleCash();
    }
    #endregion

    #region MINIVAN
    public int GetMiniVanLevel()
    {
        return GetMiniVanLevel(CurrentSelectedContinentID, CurrentSelectedRegionID);
    }

    public int GetMiniVanManagerID()
    {
        return GetMiniVanManagerID(CurrentSelectedContinentID, CurrentSelectedRegionID);
    }

    /// <summary>
    /// Like the tractor getters, this returns -1 either for no manager or for a region that is not
    /// unlocked. GetIdleCash treats both as zero income.
    /// </summary>
    public int GetMiniVanManagerID(ContinentID continentsID, RegionID regionID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;

        if (continentIndex < _player.ContinentsList.Count && regionIndex < _player.ContinentsList[continentIndex].RegionList.Count)
            return _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerMiniVan.ManagerID;
        else
            return -1;
    }

    public int GetMiniVanLevel(ContinentID continentsID, RegionID regionID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;

        if (continentIndex < _player.ContinentsList.Count && regionIndex < _player.ContinentsList[continentIndex].RegionList.Count)
            return _player.ContinentsList[continentIndex].RegionList[regionIndex].MiniVanLevel;
        else
            return -1;
    }

    /// <summary>
    /// Same order as the tractor upgrade: the cost hook gets the old level, then the level rises,
    /// is saved, and the shipping mission gets the new level.
    /// </summary>
    public void UpgradeMiniVanLevel(ContinentID continentsID, RegionID regionID, int miniVanLevel)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;

        Singleton<cMiniVan>.Instance.UpdateSuperCashOnUpgrade(miniVanLevel, GetMiniVanLevel(continentsID, regionID));
        _player.ContinentsList[continentIndex].RegionList[regionIndex].MiniVanLevel += miniVanLevel;

        Singleton<cMasterPrefs>.Instance.SaveRegions(_player.ContinentsList[continentIndex].ContinentName, _player.ContinentsList[continentIndex].RegionList);

        UpdateIdleCash();

        eMissionEvents.UpdateShippingLevelMission(GetMiniVanLevel(continentsID, regionID));
    }

    public mPlayerMiniVan GetPlayerMiniVanObject(ContinentID continentsID, RegionID regionID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;
        return _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerMiniVan;
    }

    public void SetPlayerMiniVanObject(ContinentID continentsID, RegionID regionID, mPlayerMiniVan playerMiniVan)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;
        _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerMiniVan = playerMiniVan;

        Singleton<cMasterPrefs>.Instance.SaveRegions(_player.ContinentsList[continentIndex].ContinentName, _player.ContinentsList[continentIndex].RegionList);
        UpdateIdleCash();
    }

    public void AssignMiniVanManager(ContinentID continentsID, RegionID regionID, int managerID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;
        _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerMiniVan.ManagerID = managerID;

        Singleton<cManager>.Instance.AssignManager(continentsID, regionID, managerID);

		Singleton<cMasterPrefs>.Instance.SaveRegions(_player.ContinentsList[continentIndex].ContinentName, _player.ContinentsList[continentIndex].RegionList);
        UpdateIdleCash();
    }

    public void UnassignMiniVanManager(ContinentID continentsID, RegionID regionID)
    {
        int continentIndex = (int)continentsID;
        int regionIndex = (int)regionID;

        Singleton<cManager>.Instance.UnassignManager(continentsID, regionID, _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerMiniVan.ManagerID);

        _player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerMiniVan.ManagerID = -1;

        Singleton<cMasterPrefs>.Instance.SaveRegions(_player.ContinentsList[continentIndex].ContinentName, _player.ContinentsList[continentIndex].RegionList);

        UpdateIdleCash();
    }
    #endregion

    #region IDLECASH
    public double GetContinentIdleCash()
    {
        return GetContinentIdleCash(CurrentSelectedContinentID);
    }

    /// <summary>
    /// Adds GetIdleCash over every table entry for this continent, locked regions included. Those
    /// add 0 because their manager lookups return -1.
    /// </summary>
    public double GetContinentIdleCash(ContinentID continentsID)
    {
        double continentIdleCash = 0;

        foreach (mRegionUnlockInfo regionUnlockInfo in _regionUnlockInfoDictionary.Values)
        {
            if (regionUnlockInfo.ContinentID == continentsID)
            {
                continentIdleCash += GetIdleCash(continentsID, regionUnlockInfo.RegionID);
            }
        }

        return continentIdleCash;
    }

    public double GetIdleCash()
    {
        return GetIdleCash(CurrentSelectedContinentID, CurrentSelectedRegionID);
    }


    /// <summary>
    /// Example: farms 50/s, tractor 30/s, minivan 40/s; the minivan caps the tractor at 30 only if
    /// lower, so the flow stays 30 and farms are capped to 30. With region boost 2 and premium
    /// multiplier 1, the result is 30 / 10 * 2 = 6.
    /// </summary>
    public double GetIdleCash(ContinentID continentsID, RegionID regionID)
    {
        // The region boost (while its end time is ahead) is multiplied by the summed premium
        // multiplier. A product of 0 or less falls back to 1.
        mPlayerBoost regionBoost = Singleton<cMasterPrefs>.Instance.LoadBoost(continentsID, regionID);
        int boostMultiplier = (regionBoost.BoostEndTime > Singleton<cUtils>.Instance.GetSystemTimeNow() ? regionBoost.BoostMultiplier : 1) * PremiumBoostMultiplier;
        if (boostMultiplier <= 0)
            boostMultiplier = 1;

        double maximumFarmCashPerSecond = GetTotalFarmsExtractionPerSecond(continentsID, regionID);
        List<mPlayerFarm> playerFarms = GetPlayerFarms(continentsID, regionID);
        double maximumTractorCashPerSecond = Singleton<cTractor>.Instance.GetTotalTransportation(GetTractorLevel(continentsID, regionID), playerFarms.Count, continentsID, regionID);

        double maximumMiniVanCashPerSecond = Singleton<cMiniVan>.Instance.GetTotalTransportation(GetMiniVanLevel(continentsID, regionID), continentsID, regionID);

        // Income stays 0 unless both the tractor and the minivan have a manager, whatever the
        // farms produce.
        if (GetMiniVanManagerID(continentsID, regionID) == -1 || GetTractorManagerID(continentsID, regionID) == -1)
            return 0;

        // These two comparisons cap each stage at the one after it, so the slowest of farm,
        // tractor and minivan sets the rate.
        if (maximumMiniVanCashPerSecond < maximumTractorCashPerSecond)
            maximumTractorCashPerSecond = maximumMiniVanCashPerSecond;

        if (maximumTractorCashPerSecond < maximumFarmCashPerSecond)
            maximumFarmCashPerSecond = maximumTractorCashPerSecond;

        return ((maximumFarmCashPerSecond / 10f) * boostMultiplier);
    }


    public double GetMaximumIdleCashInContinent()
    {
        return GetMaximumIdleCashInContinent(CurrentSelectedContinentID);
    }

    /// <summary>
    /// The result is at least 15. For example, regions earning 10, 20 and 5 give 20, and regions
    /// all below 15 give 15. Regions are checked by list index cast to RegionID.
    /// </summary>
    public double GetMaximumIdleCashInContinent(ContinentID continentID)
    {
        int continentIndex = (int)continentID;
        mContinent continent = _player.ContinentsList[continentIndex];

        double maximumIdlecash = 15;

        for (int i = 0; i < continent.RegionList.Count; ++i)
        {
            var regionID = (RegionID)i;
            double regionIdleCash = GetIdleCash(continentID, regionID);

            if (regionIdleCash > maximumIdlecash)
                maximumIdlecash = regionIdleCash;
        }

        return maximumIdlecash;
    }

    /// <summary>
    /// Called after any change that can alter idle income, so the HUD, missions and
    /// OnPlayerIdleCoinsChange listeners recompute it.
    /// </summary>
    void UpdateIdleCash()
    {
        Singleton<cHUD>.Instance.UpdateIdleCash();
        eMissionEvents.UpdateIdleCashMission();

        if (OnPlayerIdleCoinsChange != null)
            OnPlayerIdleCoinsChange();
    }
    #endregion

    #region FARM Extraction Calculations
    public double GetTotalFarmsExtractionPerSecond()
    {
        return GetTotalFarmsExtractionPerSecond(CurrentSelectedContinentID, CurrentSelectedRegionID);
    }

    /// <summary>
    /// Only farms with a manager (ManagerID other than -1) add to the total, so farms without one
    /// earn nothing idle.
    /// </summary>
    public double GetTotalFarmsExtractionPerSecond(ContinentID continentsID, RegionID regionID)
    {
        List<mPlayerFarm> playerFarms = GetPlayerFarms(continentsID, regionID);

        double totalExtraction = 0;

        for (int i = 0; i < playerFarms.Count; ++i)
        {
            if (playerFarms[i].ManagerID != -1)
                totalExtraction += Singleton<cFarm>.Instance.GetTotalExtraction(playerFarms[i].FarmNumber, playerFarms[i].Level, continentsID, regionID);
        }

        return totalExtraction;
    }
    #endregion


    #region SESSION

    public void IncrementSession()
    {
        Singleton<cMasterPrefs>.Instance.SessionCount++;
    }

    public int TotalSessions{ get { return Singleton<cMasterPrefs>.Instance.SessionCount; } }

    #endregion
    #region Premium Boost

    /// <summary>
    /// Returns 0 with no boosts. While the running minimum is 0 it takes the next boost's time, and
    /// after that only positive times can lower it. For example, times 0, 50, 20 give 20, and times
    /// 50, 0 give 50.
    /// </summary>
    public int MinimumPremiumBoostsRemainingTime
    {
        get {
            int minimumPremiumBoostRemainingTime = 0;
            foreach (var boost in ActivePremiumBoosts)
            {
                if(minimumPremiumBoostRemainingTime == 0)
                    minimumPremiumBoostRemainingTime = boost.BoostRemainingTime;
                else if(boost.BoostRemainingTime > 0)
                    minimumPremiumBoostRemainingTime = Mathf.Min(boost.BoostRemainingTime, minimumPremiumBoostRemainingTime);
            }
            return minimumPremiumBoostRemainingTime;
        }
    }

    /// <summary>
    /// Adds the multipliers of boosts that still have time left instead of multiplying them. For
    /// example, active ×2 and ×3 give 5, and none give 1.
    /// </summary>
    public int PremiumBoostMultiplier
    {
        get
        {
            int boostMultiplierTotal = 0;
            foreach(var boost in ActivePremiumBoosts){
                if(boost.BoostRemainingTime > 0)
                    boostMultiplierTotal += boost.BoostMultiplier;
            }
            return boostMultiplierTotal <= 0 ? 1 : boostMultiplierTotal;
        }
    }

    /// <summary>
    /// Boosts are stacked by integer multiplier. If one is found, its end time is extended: now T
    /// plus 3600 plus 100 seconds left gives T + 3700. Otherwise a new entry is added. Both cases
    /// are then saved.
    /// </summary>
    public void ApplyPremiumBoost(IPremiumBoost boost)
    {
        var playerBoost = FindInPremiumBoostInventory(boost.Multiplier);

        if (playerBoost != null)
        {
            playerBoost.BoostEndTime = Singleton<cUtils>.Instance.GetSystemTimeNow() + (int)boost.Time + playerBoost.BoostRemainingTime;
        }
        else
        {
            int endTime = Singleton<cUtils>.Instance.GetSystemTimeNow() + (int)boost.Time;
            var playerPremiumBoost = new mPlayerPremiumBoost((int)boost.Multiplier, endTime);
            ActivePremiumBoosts.Add(playerPremiumBoost);
        }

        SavePremiumBoostInventory();
    }

    private void SavePremiumBoostInventory()
    {
        Singleton<cMasterPrefs>.Instance.SavePlayerPremiumBoostsInventory();
    }

    /// <summary>
    /// Truncates the float before comparing, so 2.7 matches a stored ×2 boost.
    /// </summary>
    public mPlayerPremiumBoost FindInPremiumBoostInventory(float multiplier)
    {
        return FindInPremiumBoostInventory((int)multiplier);
    }

    public mPlayerPremiumBoost FindInPremiumBoostInventory(int multiplier)
	{
        foreach (var boost in ActivePremiumBoosts){
            if(boost.BoostMultiplier == multiplier)
                return boost;
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Starts the tomato unlock tutorial only when all of these hold: still only the first region,
    /// the tutorial is not already started, the main tutorial is complete, and the selected
    /// continent's coins reach the Crops-Tomatto unlock cost.
    /// </summary>
    void CheckForTomatoCropUnlock()
    {
        if(!IsNewCropUnlocked() 
           && !tutorialInProgress
           && Singleton<cMasterPrefs>.Instance.IsTutorialComplete)
       {
            double tomatoUnlockCost = GetRegionUnlockCost(ContinentID.Crops, RegionID.Tomatto);
            if(GetTotalCoins() >= tomatoUnlockCost){
                StartTomatoUnlockTutorial();
            }
        }  
    }

    /// <summary>
    /// Reads continent index 0, so it relies on CheckForNewPlayer having created the first
    /// continent.
    /// </summary>
    bool IsNewCropUnlocked()
    {
        return _player.ContinentsList.Count > 1 || _player.ContinentsList[0].RegionList.Count > 1;
    }

    void StartTomatoUnlockTutorial()
    {
        tutorialInProgress = true;
        Singleton<cGameplay>.Instance.StartTomatoUnlockTutorial();
    }

    mPlayerMission LoadMissionProgress(int id)
    {
        return Singleton<cMasterPrefs>.Instance.LoadMissionState(id);
    }

}
