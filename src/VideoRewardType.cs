/// <summary>
/// Video reward kinds; OnlyVideoReward is the only value.
/// </summary>
public enum VideoRewardType
{
    OnlyVideoReward
}
