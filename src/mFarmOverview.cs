/// <summary>
/// One row of the farm overview: the manager working a farm, tractor or van (or none, when
/// IsManagerAssigned is false), with the row's text and its share of the region's output.
/// ContributionPercenatage is a fraction (0.25 shows as 25 %).
/// </summary>
public class mFarmOverview : mPlayerManager
{
    #region Constructors
    public mFarmOverview()
    {
        _infoString = string.Empty;
    }

    public mFarmOverview(mPlayerManager manager) : base(manager)
    {
        _infoString = string.Empty;
        _isManagerAssigned = true;
    }
    #endregion

    #region Member Variables
    private string _infoString;
    private bool _isManagerAssigned;
    private double _totalExtractionPerSecond;
    private double _contributionPercenatage;
    #endregion

    #region Get n Set
    public string InfoString
    {
        get { return _infoString; }
        set { _infoString = value; }
    }

    public bool IsManagerAssigned
    {
        get { return _isManagerAssigned; }
        set { _isManagerAssigned = value; }
    }

    public double TotalExtractionPerSecond
    {
        get { return _totalExtractionPerSecond; }
        set { _totalExtractionPerSecond = value; }
    }

    public double ContributionPercenatage
    {
        get { return _contributionPercenatage; }
        set { _contributionPercenatage = value; }
    }
    #endregion
}
