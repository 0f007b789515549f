/// <summary>
/// A reward that pays itself out (cash, gems, a multiplier).
/// </summary>
public interface ICurrencyReward
{
    void GiveReward();
}
