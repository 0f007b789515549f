/// <summary>
/// What a premium boost offers: its kind, how long it lasts, its multiplier and its gem cost.
/// </summary>
public interface IPremiumBoost
{
    BoostType Type { get; }
    float Time { get; }
    float Multiplier { get; }
    float Cost { get; }
}
