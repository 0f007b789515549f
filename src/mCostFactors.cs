using System.Collections.Generic;

/// <summary>
/// One tier of upgrade prices, for levels StartLevel to EndLevel inclusive. The lists hold one
/// entry per column: farm number - 1 for farms, 0 = tractor and 1 = mini van for vehicles. The
/// price of going from level L to L + 1 is InitialCost * CostMultiplier ^ L (farms also multiply by
/// the farm's unlock cost).
/// </summary>
public class mCostFactors
{
    #region Constructors
    public mCostFactors(int startLevel, int endLevel)
    {
        _startLevel = startLevel;
        _endLevel = endLevel;
        _initialCost = new List<double>();
        _costMultiplier = new List<double>();
    }
    #endregion

    #region Member Variables
    private int _startLevel;
    private int _endLevel;
    private List<double> _initialCost;
    private List<double> _costMultiplier;
    #endregion

    #region Get n Set
    public int StartLevel
    {
        get { return _startLevel; }
        set { _startLevel = value; }
    }

    public int EndLevel
    {
        get { return _endLevel; }
        set { _endLevel = value; }
    }

    public List<double> InitialCost
    {
        get { return _initialCost; }
        set { _initialCost = value; }
    }

    public List<double> CostMultiplier
    {
        get { return _costMultiplier; }
        set { _costMultiplier = value; }
    }
    #endregion
}
