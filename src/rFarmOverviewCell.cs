/*
 * Drives one row of the farm overview list, showing a manager's boost timer and progress bar.
 * While the row is enabled it listens to cUtils.OnEverySecond. UpdateBoostState with a model
 * stores the model, fetches its boost info and refreshes the row. The parameterless form redraws
 * on each tick until the boost is idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class rFarmOverviewCell : MonoBehaviour 
{
	public Image managerBg;
	public Image managerIcon;
	public Text detailsText;
	public Text managerNameText;
	public Text managerRankText;
	public GameObject  managerBoostTypeBox;
	public Image  managerBoostTypeIcon; 
	public Text managerBoostTypeText;
	public Text managerBoostTimeText;
	public GameObject cashDetailsBox;
	public Text extractionPerSec; 
	public Text contributionPercentage;
	public ProgressBar managerBoostTimeSlider;
	public Image coinImg;

	private mManagerBoostInfo	managerBoostInfo;
	private mPlayerManager		managerModel;

    public void Awake()
    {
        coinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
    }

    void OnEnable()
	{
		cUtils.OnEverySecond += UpdateBoostState;
	}

	void OnDisable()
	{
		cUtils.OnEverySecond -= UpdateBoostState;
	}

	private void ManageBoostProgress(float value, float maxValue)
	{
		// A zero value hides the bar, and the active flag is set only when it changes.
		bool active = value > 0;
		if (managerBoostTimeSlider.gameObject.activeSelf != active)
		{
			managerBoostTimeSlider.gameObject.SetActive(active);
		}
		managerBoostTimeSlider.Value = value;
		managerBoostTimeSlider.MaxValue = maxValue;
	}

	public void UpdateBoostState(mPlayerManager playerManagerModel)
	{
		this.managerModel = playerManagerModel;
		managerBoostInfo = Singleton<cManager>.Instance.GetManagerBoostInfo(managerModel.Type, managerModel.Rank);
		// Removing the handler first keeps a single subscription, since OnEnable already added
		// one; removing a handler that is absent does nothing. Rows inactive in the hierarchy stay
		// unsubscribed until OnEnable runs.
		cUtils.OnEverySecond -= UpdateBoostState;
		if (gameObject.activeInHierarchy)
			cUtils.OnEverySecond += UpdateBoostState;
		UpdateBoostState();
	}

	public void UpdateBoostState()
	{
		// Ticks that arrive before a model is set do nothing.
		if (managerBoostInfo == null)
			return;

		if (managerModel.RemainingBoostTime > 0)
		{
			managerBoostTimeText.text = "Effect : " + Singleton<cUtils>.Instance.GetUITimeFormat(managerModel.RemainingBoostTime);
			ManageBoostProgress(managerModel.RemainingBoostTime, managerBoostInfo.BoostTime);
		}
		else if (managerModel.RemainingReadyTime > 0)
		{
			managerBoostTimeText.text = "Ready in " + Singleton<cUtils>.Instance.GetUITimeFormat(managerModel.RemainingReadyTime);
			// Progress counts up through the cooldown: a ReadyTime of 3600 with 900 left shows
			// 2700 of 3600.
			ManageBoostProgress(managerBoostInfo.ReadyTime - managerModel.RemainingReadyTime, managerBoostInfo.ReadyTime);
		}
		else
		{
			managerBoostTimeText.text = "Effect : " + (managerBoostInfo.BoostTime / 60) +"m";
			ManageBoostProgress(0, managerBoostInfo.BoostTime);
			// The idle state never changes on its own, so the per-second refresh stops until a
			// model is set again or the row is re-enabled.
			cUtils.OnEverySecond -= UpdateBoostState;
		}
	}
}
