/// <summary>
/// Which worker a manager runs: farmer, tractor or mini van.
/// </summary>
public enum ManagerType
{
    Farmer,
    Tractor,
    MiniVan
}
