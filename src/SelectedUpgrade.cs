/// <summary>
/// Upgrade step selection; X1 is the only value.
/// </summary>
public enum SelectedUpgrade
{
    X1
}
