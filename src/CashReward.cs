/// <summary>
/// Grants a cash reward by having the HUD animate Quantity as cash.
/// </summary>
public class CashReward : ICurrencyReward
{
    public double Quantity { get; set; }

    public CashReward()
    {
    }

    public void GiveReward()
    {
        Singleton<cHUD>.Instance.AnimateReward(Quantity, RewardType.Cash);
    }
}
