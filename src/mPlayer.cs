/*
 * Serializable root of the player's save data: premium currency, unlocked continents in
 * ContinentID index order, and the selected continent and region. A new default instance has 0
 * currency, selects Crops and Corn, and has an empty continent list. cPlayer.Open treats that
 * empty list as a new player and adds the first continent. The four-argument constructor keeps a
 * reference to the passed continent list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class mPlayer
{
    double _superCash;
    List<mContinent> _continentsList;
    ContinentID _currentSelectedContinent;
    RegionID _currentSelectedRegion;

    public mPlayer()
    {
        _superCash = 0;
        _continentsList = new List<mContinent>();
        _currentSelectedContinent = ContinentID.Crops;
        _currentSelectedRegion = RegionID.Corn;
    }

    public mPlayer(double superCash,
                    List<mContinent> continentsList, 
                    ContinentID currentSelectedContinent,
                    RegionID currentSelectedRegion)
    {
        _superCash = superCash;
        _continentsList = continentsList;
        _currentSelectedContinent = currentSelectedContinent;
        _currentSelectedRegion = currentSelectedRegion;
    }

    public double SuperCash
    {
        get { return _superCash; }
        set { _superCash = value; }
    }

    public List<mContinent> ContinentsList
    {
        get { return _continentsList; }
        set { _continentsList = value; }
    }

    public ContinentID CurrentSelectedContinent
    {
        get { return _currentSelectedContinent; }
        set { _currentSelectedContinent = value; }
    }
    public RegionID CurrentSelectedRegion
    {
        get { return _currentSelectedRegion; }
        set { _currentSelectedRegion = value; }
    }
}
