/// <summary>
/// Shared constants of the utility helpers.
/// </summary>
public class kUtils
{
    /// <summary>
    /// Coin amounts below this are shown in the HUD as the plain grouped number (e.g. "99,999");
    /// from it on they are shortened with a suffix.
    /// </summary>
    public const double kMinHudCoinLimit = 100000;

    /// <summary>
    /// Multiplying seconds by this gives minutes, e.g. 300 s * (1 / 60) = 5 min.
    /// </summary>
    public const float kSecondsToMinutesConvertor = 1.0f / 60.0f;
}
