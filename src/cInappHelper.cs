using System.Collections.Generic;
using System.Text.Json;
using ProductManagementSDK;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's side of in-app purchases: hands the gem packs to cInapp, reads store receipts, keeps
/// a purchase pending in cMasterPrefs until its gems are granted, and grants them.
/// </summary>
public class cInappHelper : Singleton<cInappHelper>
{
	/// <summary>
	/// Registers every gem pack of the economy as a consumable product.
	/// </summary>
	public void LoadInAppData ()
	{
		List<ProductDefinition> products = new List<ProductDefinition> ();
		foreach (mGemPack gemPack in Singleton<cEconomyReader>.Instance.GemPacksList)
		{
			products.Add (new ProductDefinition (gemPack.ProductID, ProductType.Consumable));
		}
		Singleton<cInapp>.Instance.Initialize (products);
	}

	/// <summary>
	/// Reads a Unity IAP receipt, {"Store","TransactionID","Payload"}, whose Payload holds the
	/// store's "json" and "signature". The caller fills in product, price and currency.
	/// </summary>
	public mStoreRecipt GetStoreReciept (string receipt)
	{
		mStoreRecipt storeRecipt = new mStoreRecipt ();

		using (JsonDocument receiptJson = JsonDocument.Parse (receipt))
		{
			string payload = receiptJson.RootElement.GetProperty (kInapps.kPayLoad).GetString ();

			using (JsonDocument payloadJson = JsonDocument.Parse (payload))
			{
				storeRecipt.Receipt = payloadJson.RootElement.GetProperty (kInapps.kJson).GetString ();
				storeRecipt.Signature = payloadJson.RootElement.GetProperty (kInapps.kSignature).GetString ();
			}
		}

		return storeRecipt;
	}

	public void AddPendingPurchase (mStoreRecipt storeRecipt)
	{
		Singleton<cMasterPrefs>.Instance.AddPendingPurchase (storeRecipt);
	}

	/// <summary>
	/// Grants the pack's gems and removes the purchase from the pending list. Only gem packs are
	/// registered as products (LoadInAppData), so every purchase names one.
	/// </summary>
	public void PurchaseSuccess (mStoreRecipt storeRecipt)
	{
		mGemPack gemPack = GetGemPack (storeRecipt.ProductID);
		Singleton<cPlayer>.Instance.AddSuperCash (gemPack.Gems);
		Singleton<cMasterPrefs>.Instance.GemsPurchaseCount++;
		Singleton<cGameAnalytics>.Instance.SendGemsResourceSourceEvent (gemPack.Gems, "IAP", gemPack.ProductID);
		PMSServerController.SharedInstance ().SendPurchaseEvent (PMSEventName.iAPPurchased, string.Empty, storeRecipt.ProductID, storeRecipt.CurrencyCode, storeRecipt.PurchasePrice, gemPack.Gems, 1, string.Empty);
		Singleton<cCommonDialog>.Instance.ShowFloater ("+" + gemPack.Gems + " Gems");

		Singleton<cMasterPrefs>.Instance.RemovePendingPurchase (storeRecipt);
		Singleton<cPremiumBoosts>.Instance.UpdateGems ();
	}

	private mGemPack GetGemPack (string productID)
	{
		foreach (mGemPack gemPack in Singleton<cEconomyReader>.Instance.GemPacksList)
		{
			if (gemPack.ProductID == productID)
				return gemPack;
		}

		return null;
	}
}
