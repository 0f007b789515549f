/// <summary>
/// View layers in ascending order; dialogs and floaters go on Top.
/// </summary>
public enum Layer
{
    Bottom,
    Middle,
    Top
}
