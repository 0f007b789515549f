/*
 * Drives the barrier unlock panel through three states. Inactive shows the coin cost and unlock
 * duration. Active shows a live countdown, the super cash price for an instant unlock and the ad
 * button, and subscribes UpdateActiveState to cUtils.OnEverySecond. Complete unsubscribes, shows
 * the open lock and offers removal. SetBarrierState must run first, because the per-second update
 * and the ad-button check both read the stored barrierUnlockModel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class rUnlockBarrierPatch : MonoBehaviour
{
	[SerializeField]
	public Button unlockBarrierButton;

	[SerializeField]
	public Text unlockCostText;

	[SerializeField]
	public GameObject timerContainerGO;

	[SerializeField]
	public Text timerText;

	[SerializeField]
	public Button instantUnlockButton;

	[SerializeField]
	public Text instantUnlockCostText;

	[SerializeField]
	public Button reduceTimerButton;

	[SerializeField]
	public Text reduceTimerText;

	[SerializeField]
	public Text activeTimerText;

	[SerializeField]
	public Button removeButton;

	private mBarrierUnlock barrierUnlockModel;

	private double unlockCost;

	private int unlockTime;

	private int remainingUnlockTime;

	private int remainingAdCooldownTime;

	public Image unlockBtnCoinImg;

	public Image lockImage;

	private void Awake()
	{
		unlockBtnCoinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
		unlockBarrierButton.onClick.AddListener(UnlockBarrierButtonClicked);
		instantUnlockButton.onClick.AddListener(InstantUnlockButtonClicked);
		reduceTimerButton.onClick.AddListener(WatchAdButtonClicked);
		removeButton.onClick.AddListener(RemoveButtonClicked);
	}

	private void UnlockBarrierButtonClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
		// Only the coin balance is checked here; the stored cost and duration are passed to
		// cGameplay, which starts the timer.
		if (Singleton<cPlayer>.Instance.GetTotalCoins() >= unlockCost)
		{
			Singleton<cGameplay>.Instance.StartUnlockingBarrier(unlockCost, unlockTime);
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.CashCollect);
		}
		else
		{
			Singleton<cGameplay>.Instance.ShowNoEnoughCoins();
		}
	}

	private void InstantUnlockButtonClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
		// The super cash price comes from the seconds left at the moment of the click, so it falls
		// as the timer runs.
		double superCashAmount = Singleton<cUtils>.Instance.GetSuperCashAmount(remainingUnlockTime);
		if (superCashAmount <= Singleton<cPlayer>.Instance.SuperCash)
		{
			Singleton<cGameplay>.Instance.InstantlyUnlockBarrier();
		}
		else
		{
			Singleton<cGameplay>.Instance.ShowNoEnoughSuperCash();
		}
	}

	private void RemoveButtonClicked()
	{
		Singleton<cGameplay>.Instance.RemoveBarrier();
	}

	private void WatchAdButtonClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
		// Ads are requested only after the cooldown stored in the model has expired.
		if (remainingAdCooldownTime <= 0)
		{
			Debug.Log("RemainingAdCooldownTime : " + remainingAdCooldownTime);
			Singleton<cGameplay>.Instance.WatchAdButtonClicked();
		}
	}

	public void SetBarrierState(UnlockBarrierState barrierState, mBarrierUnlock barrierUnlockModel, double cost, int time)
	{
		this.barrierUnlockModel = barrierUnlockModel;
		// Remaining seconds come from the model's stored unlock time and are refreshed each time
		// the state is set.
		remainingUnlockTime = Singleton<cUtils>.Instance.GetRemainingTime(barrierUnlockModel.UnlockTime);
		unlockCost = cost;
		unlockTime = time;
		switch (barrierState)
		{
		case UnlockBarrierState.Inactive:
			unlockCostText.text = Singleton<cUtils>.Instance.GetUICurrency(unlockCost);
			timerText.text = Singleton<cUtils>.Instance.GetUITimeFormat(unlockTime);
			EnableElements(unlockBarrierButtonFlag: true, timerContainerFlag: true, instantUnlockButtonFlag: false, reduceTimerButtonFlag: false, removeButtonFlag: false, lockImageFlag: true);
			break;
		case UnlockBarrierState.Active:
			activeTimerText.text = Singleton<cUtils>.Instance.GetUITimeFormat(remainingUnlockTime);
			instantUnlockCostText.text = Singleton<cUtils>.Instance.GetSuperCashAmount(remainingUnlockTime) + string.Empty;
			EnableElements(unlockBarrierButtonFlag: false, timerContainerFlag: false, instantUnlockButtonFlag: true, reduceTimerButtonFlag: true, removeButtonFlag: false, lockImageFlag: false);
			// From here UpdateActiveState runs every second until the Complete state removes it.
			cUtils.OnEverySecond += UpdateActiveState;
			break;
		case UnlockBarrierState.Complete:
			cUtils.OnEverySecond -= UpdateActiveState;
			// The open-lock sprite is loaded by name from Resources.
			lockImage.sprite = Resources.Load<Sprite>("bridge_lock_open");
			EnableElements(unlockBarrierButtonFlag: false, timerContainerFlag: false, instantUnlockButtonFlag: false, reduceTimerButtonFlag: false, removeButtonFlag: true, lockImageFlag: true);
			break;
		}
		// Runs in every state so the ad button's label and interactability match the current
		// cooldown.
		ManageAdButtonState();
	}

	private void EnableElements(bool unlockBarrierButtonFlag, bool timerContainerFlag, bool instantUnlockButtonFlag, bool reduceTimerButtonFlag, bool removeButtonFlag, bool lockImageFlag)
	{
		unlockBarrierButton.gameObject.SetActive(unlockBarrierButtonFlag);
		timerContainerGO.gameObject.SetActive(timerContainerFlag);
		instantUnlockButton.gameObject.SetActive(instantUnlockButtonFlag);
		reduceTimerButton.gameObject.SetActive(reduceTimerButtonFlag);
		removeButton.gameObject.SetActive(removeButtonFlag);
		lockImage.gameObject.SetActive(lockImageFlag);
	}

	public void UpdateActiveState()
	{
		remainingUnlockTime = Singleton<cUtils>.Instance.GetRemainingTime(barrierUnlockModel.UnlockTime);
		// A past unlock time gives a negative value, which is clamped so the timer and price show
		// zero.
		if (remainingUnlockTime < 0)
		{
			remainingUnlockTime = 0;
		}
		if (activeTimerText != null && instantUnlockCostText != null)
		{
			activeTimerText.text = Singleton<cUtils>.Instance.GetUITimeFormat(remainingUnlockTime);
			instantUnlockCostText.text = Singleton<cUtils>.Instance.GetSuperCashAmount(remainingUnlockTime) + string.Empty;
			if (remainingUnlockTime <= 0)
			{
				// At zero the completion is reported to cGameplay, and this repeats every second
				// until the Complete state unsubscribes.
				Singleton<cGameplay>.Instance.UnlockingBarrierCompleted();
			}
			ManageAdButtonState();
		}
	}

	public void ManageAdButtonState()
	{
		remainingAdCooldownTime = Singleton<cUtils>.Instance.GetRemainingTime(barrierUnlockModel.AdCoolDownTime);
		if (Singleton<cAds>.Instance.IsAdsAvaiable && remainingAdCooldownTime <= 0)
		{
			// Label and interactability change only when the button first becomes available, so
			// the text is not reset every second.
			if (!reduceTimerButton.IsInteractable())
			{
				reduceTimerText.text = "-30m";
				reduceTimerButton.interactable = true;
			}
		}
		else
		{
			// While unavailable, the label is rewritten on each call to show the countdown to the
			// next video.
			reduceTimerText.text = $"Next Video:\n<size=35>{Singleton<cUtils>.Instance.GetUITimeFormat(remainingAdCooldownTime)}</size>";
			if (reduceTimerButton.IsInteractable())
			{
				reduceTimerButton.interactable = false;
			}
		}
	}
}
