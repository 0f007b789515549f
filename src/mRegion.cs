using System.Collections.Generic;

/// <summary>
/// One crop region of a continent as saved for the player. A new region has no farms, a level 1
/// tractor and van without managers, and a multiplier of 1. TractorLevel and MiniVanLevel are the
/// levels held by PlayerTractor and PlayerMiniVan, not copies of them.
/// </summary>
[System.Serializable]
public class mRegion
{
    #region Constructors
    public mRegion()
    {
        _regionName = string.Empty;
        _regionMultiplier = 1;
        _playerFarms = new List<mPlayerFarm>();
        _playerTractor = new mPlayerTractor();
        _playerMiniVan = new mPlayerMiniVan();
    }
    #endregion

    #region Member Variables
    private string _regionName;
    private double _coin;
    private double _idleCashPerSecond;
    private float _regionMultiplier;
    private int _regionPrestigeIndex;
    private List<mPlayerFarm> _playerFarms;
    private mPlayerTractor _playerTractor;
    private mPlayerMiniVan _playerMiniVan;
    #endregion

    #region Get n Set
    public string RegionName
    {
        get { return _regionName; }
        set { _regionName = value; }
    }

    public double Coin
    {
        get { return _coin; }
        set { _coin = value; }
    }

    public double IdleCashPerSecond
    {
        get { return _idleCashPerSecond; }
        set { _idleCashPerSecond = value; }
    }

    public float RegionMultiplier
    {
        get { return _regionMultiplier; }
        set { _regionMultiplier = value; }
    }

    public int RegionPrestigeIndex
    {
        get { return _regionPrestigeIndex; }
        set { _regionPrestigeIndex = value; }
    }

    public List<mPlayerFarm> PlayerFarms
    {
        get { return _playerFarms; }
        set { _playerFarms = value; }
    }

    public mPlayerTractor PlayerTractor
    {
        get { return _playerTractor; }
        set { _playerTractor = value; }
    }

    public mPlayerMiniVan PlayerMiniVan
    {
        get { return _playerMiniVan; }
        set { _playerMiniVan = value; }
    }

    public int TractorLevel
    {
        get { return _playerTractor.Level; }
        set { _playerTractor.Level = value; }
    }

    public int MiniVanLevel
    {
        get { return _playerMiniVan.Level; }
        set { _playerMiniVan.Level = value; }
    }
    #endregion
}
