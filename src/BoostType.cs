/// <summary>
/// Premium boost kinds: an instant cash payout or an earning multiplier.
/// </summary>
public enum BoostType
{
    InstantCash = 0,
    EarningMultiplier = 1
}
