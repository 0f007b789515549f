/// <summary>
/// The tractor at one level: how much it carries (Load), how much it loads or unloads per second
/// (LoadingSpeed) and how fast it drives (MovementSpeed, distance units per second). Reaching
/// NextBoostLevel pays a gem reward.
/// </summary>
public class mTractor
{
    #region Constructors
    public mTractor(int level, double load, double loadingSpeed, double movementSpeed, int nextBoostLevel)
    {
        _level = level;
        _load = load;
        _loadingSpeed = loadingSpeed;
        _movementSpeed = movementSpeed;
        _nextBoostLevel = nextBoostLevel;
    }
    #endregion

    #region Member Variables
    private int _level;
    private double _load;
    private double _loadingSpeed;
    private double _movementSpeed;
    private int _nextBoostLevel;
    #endregion

    #region Get n Set
    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    public double Load
    {
        get { return _load; }
        set { _load = value; }
    }

    public double LoadingSpeed
    {
        get { return _loadingSpeed; }
        set { _loadingSpeed = value; }
    }

    public double MovementSpeed
    {
        get { return _movementSpeed; }
        set { _movementSpeed = value; }
    }

    public int NextBoostLevel
    {
        get { return _nextBoostLevel; }
        set { _nextBoostLevel = value; }
    }
    #endregion
}
