/// <summary>
/// The crop map. The first continent has several names for one value; None is the "not read yet"
/// marker and sorts after the real values.
/// </summary>
public enum ContinentID
{
    Crops = 0,
    NorthAmerica = 0,
    Asia = 0,
    None
}
