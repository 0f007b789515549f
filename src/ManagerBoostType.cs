/// <summary>
/// What a manager boost raises. CostCutter and UpgradeCost name one value.
/// </summary>
public enum ManagerBoostType
{
    WorkingSpeed,
    MovementSpeed,
    LoadExpansion,
    UpgradeCost,
    CostCutter = UpgradeCost
}
