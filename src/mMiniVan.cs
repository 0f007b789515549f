/// <summary>
/// The mini vans at one level: TransportersCount vans, each carrying LoadPerTransporter, loading
/// or unloading LoadingSpeed per second and walking 10 distance units at WalkingSpeed each way.
/// Reaching NextBoostLevel pays a gem reward.
/// </summary>
public class mMiniVan
{
    #region Constructors
    public mMiniVan(int level, double loadPerTransporter, double loadingSpeed, int transportersCount, float walkingSpeed, int nextBoostLevel)
    {
        _level = level;
        _loadPerTransporter = loadPerTransporter;
        _loadingSpeed = loadingSpeed;
        _transportersCount = transportersCount;
        _walkingSpeed = walkingSpeed;
        _nextBoostLevel = nextBoostLevel;
    }
    #endregion

    #region Member Variables
    private int _level;
    private double _loadPerTransporter;
    private double _loadingSpeed;
    private int _transportersCount;
    private float _walkingSpeed;
    private int _nextBoostLevel;
    #endregion

    #region Get n Set
    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    public double LoadPerTransporter
    {
        get { return _loadPerTransporter; }
        set { _loadPerTransporter = value; }
    }

    public double LoadingSpeed
    {
        get { return _loadingSpeed; }
        set { _loadingSpeed = value; }
    }

    public int TransportersCount
    {
        get { return _transportersCount; }
        set { _transportersCount = value; }
    }

    public float WalkingSpeed
    {
        get { return _walkingSpeed; }
        set { _walkingSpeed = value; }
    }

    public int NextBoostLevel
    {
        get { return _nextBoostLevel; }
        set { _nextBoostLevel = value; }
    }
    #endregion
}
