/// <summary>
/// A mission's kind; its value names its icon (MissionIcon_&lt;value&gt;).
/// </summary>
public enum MissionCategory
{
    AddFarm = 1,
    UpgradeFarm = 2,
    CollectionLevel = 3,
    ShippingLevel = 4,
    IdleCash = 5,
    UnlockCrop = 6,
    BirdTap = 7,
    ApplyManagerBoosts = 8
}
