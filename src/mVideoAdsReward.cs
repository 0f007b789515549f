/// <summary>
/// Pairs a reward quantity with its probability as plain settable properties.
/// </summary>
public class mVideoAdsReward 
{
    public float RewardQuantity { get; set; }
    public float Probability { get; set; }

    public mVideoAdsReward() { }
}
