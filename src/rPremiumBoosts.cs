using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reference holder of the "Shop" view: the player's gems, the premium boosts bought with gems
/// and the gem packs bought through the store; rows
/// are placed under the view itself ("Shop/boost0/buyButton", "Shop/gemPack0/buyButton").
/// </summary>
public class rPremiumBoosts : MonoBehaviour
{
	public RectTransform uiContainer;
	public Button blockerButton;
	public Button closeButton;
	public Text gemsText;
	public rPremiumBoostCell boostCellPrefab;
	public rGemPackCell gemPackCellPrefab;

	private void Awake ()
	{
		boostCellPrefab.gameObject.SetActive (false);
		gemPackCellPrefab.gameObject.SetActive (false);
	}
}

/// <summary>
/// One premium boost of the shop: what it gives, for how long, and its gem cost.
/// </summary>
public class rPremiumBoostCell : MonoBehaviour
{
	public Text titleText;
	public Text descriptionText;
	public Text costText;
	public Button buyButton;
}

/// <summary>
/// One gem pack of the shop: its gems and its store price.
/// </summary>
public class rGemPackCell : MonoBehaviour
{
	public Text gemsText;
	public Text priceText;
	public Button buyButton;
}
