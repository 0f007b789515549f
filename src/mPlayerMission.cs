/// <summary>
/// The player's progress on one mission (see cEconomyReader.MissionsList): the value reached so
/// far and whether it is completed and its reward claimed.
/// </summary>
public class mPlayerMission
{
    #region Member Variables
    private int _id;
    private double _currentPrimaryValue;
    private bool _completed;
    private bool _claimed;
    #endregion

    #region Get n Set
    public int ID
    {
        get { return _id; }
        set { _id = value; }
    }

    public double CurrentPrimaryValue
    {
        get { return _currentPrimaryValue; }
        set { _currentPrimaryValue = value; }
    }

    public bool Completed
    {
        get { return _completed; }
        set { _completed = value; }
    }

    public bool Claimed
    {
        get { return _claimed; }
        set { _claimed = value; }
    }
    #endregion
}
