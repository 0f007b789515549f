/// <summary>
/// How a view is shown: full screen or as a dialog.
/// </summary>
public enum ViewScreenType
{
    FullScreen,
    Dialog
}
