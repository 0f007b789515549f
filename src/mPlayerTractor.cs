/// <summary>
/// The region's tractor as saved for the player: level 1 and no manager (-1) until changed.
/// </summary>
public class mPlayerTractor
{
    #region Constructors
    public mPlayerTractor()
    {
        _level = 1;
        _managerID = -1;
    }
    #endregion

    #region Member Variables
    private int _level;
    private int _managerID;
    #endregion

    #region Get n Set
    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    public int ManagerID
    {
        get { return _managerID; }
        set { _managerID = value; }
    }
    #endregion
}
