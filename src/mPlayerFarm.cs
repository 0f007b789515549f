/// <summary>
/// A farm the player owns in a region: its number (1 = first patch), its level and the ID of the
/// manager working it (-1 = none).
/// </summary>
public class mPlayerFarm
{
    #region Constructors
    public mPlayerFarm()
    {
        _level = 1;
        _farmNumber = 1;
        _managerID = -1;
    }

    public mPlayerFarm(int level, int farmNumber, int managerID)
    {
        _level = level;
        _farmNumber = farmNumber;
        _managerID = managerID;
    }
    #endregion

    #region Member Variables
    private int _level;
    private int _farmNumber;
    private int _managerID;
    #endregion

    #region Get n Set
    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    public int FarmNumber
    {
        get { return _farmNumber; }
        set { _farmNumber = value; }
    }

    public int ManagerID
    {
        get { return _managerID; }
        set { _managerID = value; }
    }
    #endregion
}
