using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "Shop" view: the player's gems, one row per premium boost ("boost0", "boost1", ...) and one
/// per gem pack ("gemPack0", ...).
/// </summary>
public class vPremiumBoosts
{
	private rPremiumBoosts viewRefs;
	private List<GameObject> boostRows = new List<GameObject> ();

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
		viewRefs.gemsText.text = gems.ToString ();
	}

	/// <summary>
	/// Rebuilt after each purchase, since an instant cash amount follows the idle cash.
	/// </summary>
	public void PopulateBoosts (List<mPremiumBoost> boosts)
	{
		foreach (GameObject row in boostRows)
		{
			row.SetActive (false);
			Object.Destroy (row);
		}
		boostRows.Clear ();

		for (int i = 0; i < boosts.Count; i++)
		{
			mPremiumBoost boost = boosts [i];
			GameObject rowObject = AddRow (viewRefs.boostCellPrefab.gameObject, "boost" + i);
			boostRows.Add (rowObject);

			rPremiumBoostCell cell = rowObject.GetComponent<rPremiumBoostCell> ();
			string time = Singleton<cUtils>.Instance.GetUITimeFormat (boost.Time).Trim ();

			if (boost.Type == BoostType.InstantCash)
			{
				cell.titleText.text = "Instant Cash";
				cell.descriptionText.text = "+" + Singleton<cUtils>.Instance.GetUICurrency (Singleton<cPlayer>.Instance.GetIdleCash () * boost.Time) + " (" + time + " of idle cash)";
			}
			else
			{
				cell.titleText.text = "x" + boost.Multiplier + " Earnings";
				cell.descriptionText.text = "for " + time;
			}

			cell.costText.text = boost.Cost.ToString ();
			cell.buyButton.onClick.AddListener (() => Singleton<cPremiumBoosts>.Instance.BuyBoost (boost));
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

			string price = Singleton<cInapp>.Instance.GetLocalizePriceByProductID (gemPack.ProductID);
			cell.priceText.text = string.IsNullOrEmpty (price) ? gemPack.Price : price;
			cell.buyButton.onClick.AddListener (() => Singleton<cPremiumBoosts>.Instance.BuyGemPack (gemPack));
		}
	}

	private GameObject AddRow (GameObject prefab, string name)
	{
		GameObject rowObject = Object.Instantiate (prefab);
		rowObject.name = name;
		rowObject.transform.SetParent (viewRefs.transform, false);
		rowObject.SetActive (true);
		return rowObject;
	}
}
