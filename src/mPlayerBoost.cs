/// <summary>
/// A timed earning multiplier on one region (from the spin wheel). BoostEndTime is an end time on
/// cUtils.GetSystemTimeNow's clock; a new boost multiplies by 1 and has already ended.
/// </summary>
public class mPlayerBoost
{
    #region Constructors
    public mPlayerBoost()
    {
        _boostMultiplier = 1;
        _boostEndTime = 0;
    }
    #endregion

    #region Member Variables
    private ContinentID _continentID;
    private RegionID _regionID;
    private int _boostMultiplier;
    private int _boostEndTime;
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

    public int BoostMultiplier
    {
        get { return _boostMultiplier; }
        set { _boostMultiplier = value; }
    }

    public int BoostEndTime
    {
        get { return _boostEndTime; }
        set { _boostEndTime = value; }
    }
    #endregion
}
