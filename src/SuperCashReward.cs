/// <summary>
/// Grants super cash through the HUD reward animation, truncating Quantity to an int first.
/// </summary>
public class SuperCashReward : ICurrencyReward
{
    public double Quantity { get; set; }

    public SuperCashReward()
    {
    }

    public void GiveReward()
    {
        Singleton<cHUD>.Instance.AnimateReward((int)Quantity, RewardType.SuperCash);
    }
}
