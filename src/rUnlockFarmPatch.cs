/*
 * Unlock panel for a farm patch, paid with coins or super cash. Each button plays a click, checks
 * the balance, then either asks cGameplay to unlock or shows a shortage prompt. Either way it
 * sends an analytics event naming the currency, the region and the next farm number. During the
 * tutorial an arrow can be attached to the coin button.
 */
using UnityEngine;
using UnityEngine.UI;
using ProductManagementSDK;

public class rUnlockFarmPatch : MonoBehaviour
{
	[SerializeField]
	public Button unlockFarmPatchButton;

	[SerializeField]
	public Text costText;

	private double unlockCost;

	private GameObject tutorialArrow;

	[SerializeField]
	public Button unlockFarmPatchSuperCashButton;

	[SerializeField]
	public Text superCashCostText;

	private double unlockSuperCashCost;

	public Image coinImg;

	private void Awake()
	{
		coinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
		unlockFarmPatchButton.onClick.AddListener(UnlockFarmPatchButtonClicked);
		unlockFarmPatchSuperCashButton.onClick.AddListener(UnlockFarmPatchSuperCashButtonClicked);
	}

	public void SetUnlockCoinsCost(double unlockCost)
	{
		this.unlockCost = unlockCost;
		costText.text = Singleton<cUtils>.Instance.GetUICurrency(unlockCost);
	}

	public void SetUnlockSuperCashCost(double superCashCost, bool showSuperCashButton)
	{
		unlockSuperCashCost = superCashCost;
		// The super cash cost is shown as plain text, unlike the coin cost, which is formatted as
		// currency.
		superCashCostText.text = unlockSuperCashCost.ToString();
		unlockFarmPatchSuperCashButton.gameObject.SetActive(showSuperCashButton);
	}

	private void UnlockFarmPatchButtonClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
		// An arrow means the tutorial is showing this button, so clicking ends tutorial step 2.
		if (null != tutorialArrow)
		{
			RemoveTutorialArrow();
			Singleton<cHUD>.Instance.RemoveTutorialStep(2);
		}
		// The next farm number is the owned farm count plus one: with 3 farms in region 2 the
		// event reads "Farm - 2-4".
		int farmNumber = Singleton<cPlayer>.Instance.GetPlayerFarms(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID).Count + 1;
		string eventMessage = "Currency - Coins, Farm - " + Singleton<cGameplay>.Instance.CurrentRegionID + "-" + farmNumber;
		// The coin balance checked here belongs to the player's currently selected continent.
		if (Singleton<cPlayer>.Instance.GetTotalCoins(Singleton<cPlayer>.Instance.CurrentSelectedContinentID) >= unlockCost)
		{
			Singleton<cGameplay>.Instance.UnlockFarmPatchUsingCoins(unlockCost);
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.CashCollect);
		}
		else
		{
			eventMessage += ", Not Enough Coins";
			Singleton<cGameplay>.Instance.ShowNoEnoughCoins();
		}
		// The event is sent even when the unlock fails, with a shortage suffix added.
		PMSServerController.SharedInstance().SendEvent(PMSEventName.ButtonClickedAddFarm, eventMessage, 0, 0, string.Empty);
	}

	private void UnlockFarmPatchSuperCashButtonClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
		int farmNumber = Singleton<cPlayer>.Instance.GetPlayerFarms(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID).Count + 1;
		string eventMessage = "Currency - Gems, Farm - " + Singleton<cGameplay>.Instance.CurrentRegionID + "-" + farmNumber;
		if (Singleton<cPlayer>.Instance.SuperCash >= unlockSuperCashCost)
		{
			Singleton<cGameplay>.Instance.UnlockFarmPatchUsingSuperCash(unlockSuperCashCost);
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.CashCollect);
		}
		else
		{
			eventMessage += ", Not Enough Gems";
			Singleton<cGameplay>.Instance.ShowNoEnoughSuperCash();
		}
		PMSServerController.SharedInstance().SendEvent(PMSEventName.ButtonClickedAddFarm, eventMessage, 0, 0, string.Empty);
	}

	public void AddTutorialArrow()
	{
		// The arrow is parented to the coin button so it moves with the button.
		tutorialArrow = Object.Instantiate(Resources.Load("TutorialArrow", typeof(GameObject)) as GameObject, new Vector3(0f, 20f, 0f), Quaternion.identity, unlockFarmPatchButton.transform);
		RectTransform arrowRect = tutorialArrow.GetComponent<RectTransform>();
		arrowRect.localPosition = Vector3.zero;
		// The position is reset, then the arrow is placed 70 units above the button's anchor.
		arrowRect.anchoredPosition = Vector2.up * 70f;
		Singleton<cAnimation>.Instance.PlayTutorialArrowAnimation(arrowRect);
	}

	public void RemoveTutorialArrow()
	{
		if (null != tutorialArrow)
		{
			Object.Destroy(tutorialArrow);
		}
	}
}
