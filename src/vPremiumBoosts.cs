/*
 * Opens the Shop dialog and keeps its rPremiumBoosts references. PopulateBoosts makes one row per
 * boost and keeps each cell in boostCells, in the order of the list. UpdateBoosts then rewrites
 * the titles and descriptions by index. Gem pack rows are filled once and not kept. Every setter
 * needs Open first, since it writes through viewRefs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "Shop" view: the player's gems, one row per premium boost ("boost0", "boost1", ...) and one
/// per gem pack ("gemPack0", ...).
/// </summary>
public class vPremiumBoosts
{
	private rPremiumBoosts viewRefs;
	/// <summary>
	/// Matches the boosts list by index: UpdateBoosts reads boosts[i] for each cell, so that list
	/// must be at least as long and in the same order.
	/// </summary>
	private List<rPremiumBoostCell> boostCells = new List<rPremiumBoostCell> ();

	public void Open ()
	{
		GameObject viewObject = Singleton<cViewStack>.Instance.CreateView ("Shop", GameState.GamePlay, Singleton<cPremiumBoosts>.Instance.Close, ViewScreenType.Dialog, Layer.Top, false);
		viewRefs = viewObject.GetComponent<rPremiumBoosts> ();
		Singleton<cAnimation>.Instance.PlayPunchAnimation (viewRefs.uiContainer, 0.15f);

		viewRefs.blockerButton.onClick.AddListener (CloseButtonClicked);
		viewRefs.closeButton.onClick.AddListener (CloseButtonClicked);
	}

	public void Close ()
	{
		if (viewRefs == null)
			return;

		// Hidden at once: Destroy takes effect only at the end of the frame.
		viewRefs.gameObject.SetActive (false);
		Object.Destroy (viewRefs.gameObject);
		viewRefs = null;
	}

	private void CloseButtonClicked ()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonClick);
		Singleton<cPremiumBoosts>.Instance.Close ();
	}

	public void SetGems (double gems)
	{
		// Plain ToString with no currency formatting, so 1500 shows as "1500".
		viewRefs.gemsText.text = gems.ToString ();
	}

	public void PopulateBoosts (List<mPremiumBoost> boosts)
	{
		for (int i = 0; i < boosts.Count; i++)
		{
			mPremiumBoost boost = boosts [i];
			GameObject rowObject = AddRow (viewRefs.boostCellPrefab.gameObject, "boost" + i);

			rPremiumBoostCell cell = rowObject.GetComponent<rPremiumBoostCell> ();
			cell.costText.text = boost.Cost.ToString ();
			// The lambda captures boost, a fresh local in each pass, so each buy button buys its
			// own boost.
			cell.buyButton.onClick.AddListener (() => Singleton<cPremiumBoosts>.Instance.BuyBoost (boost));
			boostCells.Add (cell);
		}

		// Titles and descriptions are written only here and in later UpdateBoosts calls, not in
		// the loop above.
		UpdateBoosts (boosts);
	}

	/// <summary>
	/// Called again after each purchase, since an instant cash amount follows the idle cash.
	/// </summary>
	public void UpdateBoosts (List<mPremiumBoost> boosts)
	{
		for (int i = 0; i < boostCells.Count; i++)
		{
			mPremiumBoost boost = boosts [i];
			rPremiumBoostCell cell = boostCells [i];
			string time = Singleton<cUtils>.Instance.GetUITimeFormat (boost.Time).Trim ();

			if (boost.Type == BoostType.InstantCash)
			{
				cell.titleText.text = "Instant Cash";
				// The amount is the idle cash times Time: with idle cash 25 and Time 3600, the
				// text shows +90000 in currency format.
				cell.descriptionText.text = "+" + Singleton<cUtils>.Instance.GetUICurrency (Singleton<cPlayer>.Instance.GetIdleCash () * boost.Time) + " (" + time + " of idle cash)";
			}
			else
			{
				cell.titleText.text = "x" + boost.Multiplier + " Earnings";
				cell.descriptionText.text = "for " + time;
			}
		}
	}

	public void PopulateGemPacks (List<mGemPack> gemPacks)
	{
		for (int i = 0; i < gemPacks.Count; i++)
		{
			mGemPack gemPack = gemPacks [i];
			GameObject rowObject = AddRow (viewRefs.gemPackCellPrefab.gameObject, "gemPack" + i);

			rGemPackCell cell = rowObject.GetComponent<rGemPackCell> ();
			cell.gemsText.text = gemPack.Gems + " Gems";

			// The price text is the store's localized price for the pack's product id.
			cell.priceText.text = Singleton<cInapp>.Instance.GetLocalizePriceByProductID (gemPack.ProductID);
			cell.buyButton.onClick.AddListener (() => Singleton<cPremiumBoosts>.Instance.BuyGemPack (gemPack));
		}
	}

	private GameObject AddRow (GameObject prefab, string name)
	{
		GameObject rowObject = Object.Instantiate (prefab);
		rowObject.name = name;
		// Passing false keeps the prefab's local layout under the view's root.
		rowObject.transform.SetParent (viewRefs.transform, false);
		rowObject.SetActive (true);
		return rowObject;
	}
}
