/// <summary>
/// Grants cash equal to Quantity times the player's idle cash times ten, passed through
/// cUtils.Clamp with bounds 500000 and double.MaxValue.
/// </summary>
public class TimeBasedCash : ICurrencyReward
{
    public double FinalCashReward => cUtils.Clamp<double>(Quantity * Singleton<cPlayer>.Instance.GetIdleCash() * 10, 500000, double.MaxValue);
    public double Quantity { get; set; }

    public void GiveReward()
    {
        Singleton<cHUD>.Instance.AnimateReward(FinalCashReward, RewardType.Cash);
    }
}
