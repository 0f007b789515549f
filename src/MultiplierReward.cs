/// <summary>
/// Grants free premium boosts, truncating Quantity to a whole-number count before passing it on.
/// </summary>
public class MultiplierReward : ICurrencyReward
{
    public double Quantity { get; set; }

    public MultiplierReward()
    {
    }

    public void GiveReward()
    {
        Singleton<cPremiumBoosts>.Instance.RewardFreeBoost((int)Quantity);
    }
}
