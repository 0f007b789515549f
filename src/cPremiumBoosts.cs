using UnityEngine;

/// <summary>
/// The shop: premium boosts from the economy bought with gems, gem packs bought through cInapp,
/// and the free boosts given as rewards.
/// </summary>
public class cPremiumBoosts : Singleton<cPremiumBoosts>
{
	private vPremiumBoosts _shopView;

	public void Open ()
	{
		Close ();
		_shopView = new vPremiumBoosts ();
		_shopView.Open ();
		_shopView.PopulateBoosts (Singleton<cEconomyReader>.Instance.PremiumBoostsList);
		_shopView.PopulateGemPacks (Singleton<cEconomyReader>.Instance.GemPacksList);
		UpdateGems ();
	}

	public void Close ()
	{
		if (_shopView == null)
			return;

		vPremiumBoosts shopView = _shopView;
		_shopView = null;
		shopView.Close ();
	}

	/// <summary>
	/// Shows the player's gems in the shop, when it is open.
	/// </summary>
	public void UpdateGems ()
	{
		if (_shopView != null)
			_shopView.SetGems (Singleton<cPlayer>.Instance.SuperCash);
	}

	/// <summary>
	/// Charges the boost's gems and applies it; with too few gems only the "Not Enough Gems" dialog
	/// shows.
	/// </summary>
	public void BuyBoost (mPremiumBoost boost)
	{
		if (Singleton<cPlayer>.Instance.SuperCash < boost.Cost)
		{
			Singleton<cGameplay>.Instance.ShowNoEnoughSuperCash ();
			return;
		}

		Singleton<cPlayer>.Instance.SubtractSuperCash (boost.Cost);
		Singleton<cGameAnalytics>.Instance.SendGemsResourceSinkEvent (boost.Cost, "PremiumBoost", "Boost" + boost.ID);
		ApplyBoost (boost);

		if (_shopView != null)
			_shopView.UpdateBoosts (Singleton<cEconomyReader>.Instance.PremiumBoostsList);
		UpdateGems ();
	}

	public void BuyGemPack (mGemPack gemPack)
	{
		Singleton<cInapp>.Instance.Purchase (gemPack.ProductID);
	}

	/// <summary>
	/// Applies the economy's earning boost of this multiplier without charging.
	/// </summary>
	public void RewardFreeBoost (int multiplier)
	{
		foreach (mPremiumBoost boost in Singleton<cEconomyReader>.Instance.PremiumBoostsList)
		{
			if (boost.Type == BoostType.EarningMultiplier && (int)boost.Multiplier == multiplier)
			{
				ApplyBoost (boost);
				return;
			}
		}

		Debug.LogError ("No premium boost with multiplier " + multiplier);
	}

	private void ApplyBoost (mPremiumBoost boost)
	{
		Singleton<cGameplay>.Instance.ApplyPremiumBoost (boost);

		if (boost.Type == BoostType.EarningMultiplier)
			vPremiumBoostItemView.Show (boost, Resources.Load<Sprite> ("PremiumBoost" + boost.ID));
	}
}
