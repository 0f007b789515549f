using System.Collections.Generic;

/// <summary>
/// Economy data of one region, keyed "Continent-Region" in cEconomyReader (e.g. "Crops-Corn").
/// RegionPrestigeList holds one row per prestige, index = prestige: row 0 is the first unlock.
/// </summary>
public class mRegionUnlockInfo
{
    #region Constructors
    public mRegionUnlockInfo()
    {
        _regionName = string.Empty;
        _regionPrestigeList = new List<mRegionPrestige>();
    }
    #endregion

    #region Member Variables
    private ContinentID _continentID;
    private RegionID _regionID;
    private string _regionName;
    private List<mRegionPrestige> _regionPrestigeList;
    #endregion

    #region Get n Set
    public ContinentID ContinentID
    {
        get { return _continentID; }
        set { _continentID = value; }
    }

    public RegionID RegionID
    {
        get { return _regionID; }
        set { _regionID = value; }
    }

    public string RegionName
    {
        get { return _regionName; }
        set { _regionName = value; }
    }

    public List<mRegionPrestige> RegionPrestigeList
    {
        get { return _regionPrestigeList; }
        set { _regionPrestigeList = value; }
    }
    #endregion
}

/// <summary>
/// What a region costs at one prestige and the multiplier its farms work with after it.
/// </summary>
public class mRegionPrestige
{
    #region Constructors
    public mRegionPrestige(double unlockCost, float regionMultiplier)
    {
        _unlockCost = unlockCost;
        _regionMultiplier = regionMultiplier;
    }
    #endregion

    #region Member Variables
    private double _unlockCost;
    private float _regionMultiplier;
    #endregion

    #region Get n Set
    public double UnlockCost
    {
        get { return _unlockCost; }
        set { _unlockCost = value; }
    }

    public float RegionMultiplier
    {
        get { return _regionMultiplier; }
        set { _regionMultiplier = value; }
    }
    #endregion
}
