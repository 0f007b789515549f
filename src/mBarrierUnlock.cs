/*
 * Holds one region's barrier unlock state: its continent and region IDs, the remaining unlock
 * countdown, the ad cooldown end time and whether it is unlocked. cPlayer reads these objects from
 * cMasterPrefs, changes them and saves them back. With the parameterless constructor, UnlockTime
 * starts at 0, which IsBarrierUnlocking counts as unlocking, since only values of -1 or less do
 * not.
 */
using UnityEngine;

public class mBarrierUnlock
{
    RegionID _regionID;
    ContinentID _continentsID;
    int _unlockTime;
    int _adCooldownTime;
    bool _isUnlocked;

    public mBarrierUnlock() { }

    public mBarrierUnlock(RegionID regionID, ContinentID continentsID, int unlockTime, bool isUnlocked, int adCooldownTime)
    {
        _regionID = regionID;
        _continentsID = continentsID;
        _unlockTime = unlockTime;
        _isUnlocked = isUnlocked;
        _adCooldownTime = adCooldownTime;
    }

    public RegionID RegionID
    {
        get { return _regionID; }
        set { _regionID = value; }
    }

    public ContinentID ContinentsID
    {
        get { return _continentsID; }
        set { _continentsID = value; }
    }

    public int UnlockTime
    {
        get { return _unlockTime; }
        set { _unlockTime = value; }
    }
    public int AdCoolDownTime
    {
        get { return _adCooldownTime; }
        set { _adCooldownTime = value; }
    }

    public bool IsUnlocked
    {
        get { return _isUnlocked; }
        set { _isUnlocked = value; }
    }
}
