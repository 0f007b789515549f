/*
 * Serializable model of one continent: its coin balance, its regions in RegionID index order and
 * its name. The parameterless constructor gives 0 coins, an empty region list and a null name. The
 * other constructor keeps a reference to the list passed in.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class mContinent
{
    double _coins;
    List<mRegion> _regionList;
    string _continentName;

    public mContinent()
    {
        _coins = 0;
        _regionList = new List<mRegion>();
    }

    public mContinent(string continentName, double coins, List<mRegion> regionList)
    {
        _coins = coins;
        _regionList = regionList;
        _continentName = continentName;
    }

    public double Coins
    {
        get { return _coins; }
        set { _coins = value; }
    }

    public List<mRegion> RegionList
    {
        get { return _regionList; }
        set { _regionList = value; }
    }


    public string ContinentName
    {
        get { return _continentName; }
        set { _continentName = value; }
    }

}
