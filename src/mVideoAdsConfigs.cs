/// <summary>
/// Holds video ad settings as plain settable properties: interval bounds, common and epic reward
/// percentages, and per-session and per-farm caps.
/// </summary>
public class mVideoAdsConfigs
{
    public float minimunInterval { get; set; }
    public float maximumInterval { get; set; }
    public float commonRewardPercentage { get; set; }
    public float epicRewardPercentage { get; set; }
    public int maxPerSession { get; set; }
    public int maxPerFarm { get; set; }

    public mVideoAdsConfigs() { }
}
