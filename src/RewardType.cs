/// <summary>
/// Daily bonus reward kinds that cDailyBonus.GetReward turns into rewards.
/// </summary>
public enum RewardType
{
    Cash,
    SuperCash,
    Multiplier
}
