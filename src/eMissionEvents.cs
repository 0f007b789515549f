/// <summary>
/// Game milestones feed the current mission through these. Each does nothing unless the current
/// mission is of its kind (and, for a farm's level or a crop, names that farm or crop; else 0).
/// </summary>
public class eMissionEvents
{
    public static void UpdateAddFarmMission(int farmsCount)
    {
        Singleton<cMissions>.Instance.SetProgress(MissionCategory.AddFarm, farmsCount, 0);
    }

    public static void UpdateUpgradeFarmMission(int farmNumber, int farmLevel)
    {
        Singleton<cMissions>.Instance.SetProgress(MissionCategory.UpgradeFarm, farmLevel, farmNumber);
    }

    public static void UpdateCollectionLevelMission(int tractorLevel)
    {
        Singleton<cMissions>.Instance.SetProgress(MissionCategory.CollectionLevel, tractorLevel, 0);
    }

    public static void UpdateShippingLevelMission(int miniVanLevel)
    {
        Singleton<cMissions>.Instance.SetProgress(MissionCategory.ShippingLevel, miniVanLevel, 0);
    }

    public static void UpdateIdleCashMission()
    {
        // Idle cash is read only when it matters, since this runs on every income change.
        if (Singleton<cMissions>.Instance.IsCurrentCategory(MissionCategory.IdleCash))
        {
            Singleton<cMissions>.Instance.SetProgress(MissionCategory.IdleCash, Singleton<cPlayer>.Instance.GetIdleCash(), 0);
        }
    }

    public static void UpdateUnlockCropMission(ContinentID continentID, RegionID regionID)
    {
        Singleton<cMissions>.Instance.SetProgress(MissionCategory.UnlockCrop, 1, (int)regionID);
    }

    public static void UpdateBirdTapMission(int count)
    {
        Singleton<cMissions>.Instance.AddProgress(MissionCategory.BirdTap, count);
    }

    public static void UpdateApplyManagerBoostsMission(int count)
    {
        Singleton<cMissions>.Instance.AddProgress(MissionCategory.ApplyManagerBoosts, count);
    }
}
