/// <summary>
/// A hired manager. BoostTime and ReadyTime are end times on cUtils.GetSystemTimeNow's clock (the
/// boost runs until BoostTime, the next boost is ready at ReadyTime); the Remaining times count
/// down to them and stay at 0 once passed.
/// </summary>
public class mPlayerManager
{
    #region Constructors
    /// <summary>
    /// A blank manager: ID -1, the same value farms, tractors and vans keep as their manager ID
    /// when nobody works them. Every field not set here keeps its default, so IsAssigned is false
    /// and BoostTime and ReadyTime are 0.
    /// </summary>
    public mPlayerManager()
    {
        _id = -1;
        _name = string.Empty;
    }

    /// <summary>
    /// Copies every field one by one, as mFarmOverview does when building a row from a manager.
    /// Later changes to the copy's fields leave the source untouched. A field added to this class
    /// must also be copied here, or copies will keep its default value.
    /// </summary>
    public mPlayerManager(mPlayerManager manager)
    {
        _id = manager.ID;
        _name = manager.Name;
        _rank = manager.Rank;
        _type = manager.Type;
        _boostType = manager.BoostType;
        _isAssigned = manager.IsAssigned;
        _purchaseCost = manager.PurchaseCost;
        _boostTime = manager.BoostTime;
        _readyTime = manager.ReadyTime;
        _continentsID = manager.ContinentsID;
        _regionID = manager.RegionID;
        _currentState = manager.CurrentState;
    }
    #endregion

    #region Member Variables
    private int _id;
    private string _name;
    private ManagerRank _rank;
    private ManagerType _type;
    private ManagerBoostType _boostType;
    private bool _isAssigned;
    private double _purchaseCost;
    private int _boostTime;
    private int _readyTime;
    private ContinentID _continentsID;
    private RegionID _regionID;
    private ManagerBoostState _currentState;
    #endregion

    #region Get n Set
    public int ID
    {
        get { return _id; }
        set { _id = value; }
    }

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    public ManagerRank Rank
    {
        get { return _rank; }
        set { _rank = value; }
    }

    public ManagerType Type
    {
        get { return _type; }
        set { _type = value; }
    }

    public ManagerBoostType BoostType
    {
        get { return _boostType; }
        set { _boostType = value; }
    }

    public bool IsAssigned
    {
        get { return _isAssigned; }
        set { _isAssigned = value; }
    }

    public double PurchaseCost
    {
        get { return _purchaseCost; }
        set { _purchaseCost = value; }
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

    public ContinentID ContinentsID
    {
        get { return _continentsID; }
        set { _continentsID = value; }
    }

    public RegionID RegionID
    {
        get { return _regionID; }
        set { _regionID = value; }
    }

    public ManagerBoostState CurrentState
    {
        get { return _currentState; }
        set { _currentState = value; }
    }

    public int RemainingBoostTime
    {
        get
        {
            int remaining = Singleton<cUtils>.Instance.GetRemainingTime(_boostTime);
            // Once the end time has passed, the negative result is clamped: a boost that ended 30
            // s ago reads 0, not -30. So 0 means the boost is over.
            return (remaining > 0) ? remaining : 0;
        }
    }

    public int RemainingReadyTime
    {
        get
        {
            int remaining = Singleton<cUtils>.Instance.GetRemainingTime(_readyTime);
            // Clamped the same way, so 0 means the next boost is ready now, however long ago
            // ReadyTime passed.
            return (remaining > 0) ? remaining : 0;
        }
    }
    #endregion
}
