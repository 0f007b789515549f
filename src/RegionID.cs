/// <summary>
/// Regions (crops) of a continent: list index = value. Corn is the first region and
/// CentralAmerica and India name the same value; None sorts after the real values.
/// </summary>
public enum RegionID
{
    Corn = 0,
    CentralAmerica = 0,
    India = 0,
    Tomatto = 1,
    None
}
