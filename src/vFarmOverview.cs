/*
 * Builds and fills the farm overview dialog. Open creates the view through the view stack, keeps
 * its references, and wires the close, blocker and boost-all buttons; every other method uses
 * those references, so Open must come first. PopulateManagerData adds one cell per model and sizes
 * the scroll content. The boost-all button leads, after a first-time explanation, to a rewarded ad
 * whose completion goes to the view's handler. Close destroys the view object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class vFarmOverview
{

	private rFarmOverview viewRefs;

	public void Open ()
	{
		// The dialog's close callback is cFarmOverview.Close, the same path the close buttons
		// take.
		GameObject viewObject = Singleton<cViewStack>.Instance.CreateView ("FarmOverview", GameState.GamePlay, Singleton<cFarmOverview>.Instance.Close, ViewScreenType.Dialog, Layer.Top, false);
		viewRefs = viewObject.GetComponent<rFarmOverview>();
		Singleton<cAnimation> .Instance.PlayPunchAnimation(viewRefs.uiContainer, 0.15f);

		viewRefs.blockerButton.onClick.AddListener (CloseButtonClicked);
		viewRefs.closeButton.onClick.AddListener (CloseButtonClicked);

		viewRefs.activateAllBoostsButton.onClick.AddListener (ActivateAllButtonClicked);
	}

	public void Close ()
	{
		// Does nothing if Open never ran.
		if (viewRefs == null) 
		{
			return;
		}

		// Object here is UnityEngine.Object, and the view is destroyed at the end of the frame.
		Object.Destroy (viewRefs.gameObject);
	}

	private void ActivateAllButtonClicked()
	{
		// On first use an explanation dialog is shown. Its confirm action clears the flag and then
		// shows the ad, so later taps go straight to the ad.
		if (Singleton<cMasterPrefs>.Instance.GetFirstTimeManagersBoosted())
		{
			Sprite missionIcon = Resources.Load<Sprite>("MissionIcon_8");
			Sprite videoIcon = Resources.Load<Sprite>("videoIcon");

			Singleton<cCommonDialog>.Instance.ShowCommonDialog("Boost Managers", "Boosting Managers gives you a massive Income Uplift",
				missionIcon, "Boost Managers", videoIcon, null, delegate
				{
					Singleton<cMasterPrefs>.Instance.SetFirstTimeManagersBoosted(false);
					ShowAd();
				});
		}
		else
		{
			ShowAd();
		}
	}

	/// <summary>
	/// Checks connectivity first, then ad availability, and plays the ad only when both pass;
	/// either failure shows an explanatory dialog.
	/// </summary>
	private void ShowAd()
	{
		// if no internet
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Singleton<cCommonDialog>.Instance.ShowCommonDialog ("No Internet!", "Please connect to internet.", null, "OK", null);
		}
		// if no ads
		else if (!Singleton<cAds>.Instance.IsAdsAvaiable)
		{
			Singleton<cCommonDialog>.Instance.ShowCommonDialog ("No Ads Available!", "Ads are not available. Please Try Again.", null, "OK", null);
		}
		else
		{
			// When the ad completes, the reward is handled by the view's OnRewardedVideoComplete.
			// The placement event is sent as soon as the ad is requested.
			Singleton<cAds> .Instance.ShowAd (viewRefs.OnRewardedVideoComplete);
			Singleton<cAdjust> .Instance.SendEvent(AdjustEventType.BoostAdPlacement);
		}
	}

	private void CloseButtonClicked()
	{
		Singleton<cFarmOverview> .Instance.Close();
	}

	public void UpdateFarmsExtraction(double extractionPerSec)
	{
		viewRefs.totatExtractionPerSec.text = Singleton<cUtils> .Instance.GetUICurrency(extractionPerSec) + "/s";
	}

	public void SetActiveAllButtonState(bool active)
	{
		viewRefs.activateAllBoostsButton.interactable = active;
	}

	public void PopulateManagerData(mFarmOverview [] managers)
	{
		foreach (mFarmOverview manager in managers)
		{
			PopulateManagerData(manager);
		}

		Vector2 size = new Vector2(viewRefs.scrollRectContent.rect.width, viewRefs.scrollRectContent.rect.height);
		// Height is 130 per child of the content, counting any rows already there, so 5 rows give
		// 650. The width keeps its current value.
		size.y = viewRefs.scrollRectContent.childCount * 130;
		viewRefs.scrollRectContent.sizeDelta = size;
	}

	public void PopulateManagerData(mFarmOverview managerModel)
	{
		rFarmOverviewCell rowObject = GetCellObject(managerModel);
		rowObject.detailsText.text = managerModel.InfoString;

		// Unassigned rows hide the boost and cash boxes and never call UpdateBoostState, so their
		// per-second ticks return early.
		if (!managerModel.IsManagerAssigned)
		{
			rowObject.managerBg.color = Color.gray;
			rowObject.managerNameText.text = "No Manager Assigned!";
			rowObject.managerRankText.text = string.Empty;
			rowObject.managerBoostTypeText.text = string.Empty;
			rowObject.managerBoostTimeText.text = string.Empty;
			rowObject.managerBoostTimeSlider.gameObject.SetActive(false);
			rowObject.cashDetailsBox.SetActive(false);
			rowObject.managerBoostTypeBox.SetActive(false);
		}
		else
		{
            rowObject.managerIcon.color = Color.white;
            // Ranks outside these three keep whatever background and icon the cell already had.
            switch (managerModel.Rank)
				{
				case ManagerRank.Executive:
				rowObject.managerBg.color = kGame.kBGBlueColor;
					rowObject.managerIcon.sprite = Singleton<cUtils>.Instance.GetManagerSprite(ManagerRank.Executive);
					break;
				case ManagerRank.Senior:
				rowObject.managerBg.color = kGame.kBGYellowColor;
					rowObject.managerIcon.sprite = Singleton<cUtils>.Instance.GetManagerSprite(ManagerRank.Senior);
					break;
				case ManagerRank.Junior:
				rowObject.managerBg.color = kGame.kBGGreenColor;
					rowObject.managerIcon.sprite = Singleton<cUtils>.Instance.GetManagerSprite(ManagerRank.Junior);
					break;
				}

			rowObject.managerNameText.text = managerModel.Name.ToString();
            rowObject.managerRankText.text = managerModel.Rank.ToString();
            SetManagerBoostInfo(rowObject, managerModel);

		// below calling for update state as manager model changed after calling this method
		rowObject.UpdateBoostState(managerModel);

			rowObject.extractionPerSec.text = Singleton<cUtils> .Instance.GetUICurrency(managerModel.TotalExtractionPerSecond) + "/s";
			// The percentage is hidden when it is zero or negative. The P format multiplies by
			// 100, so 0.25 is shown as 25 percent, with two decimals by default.
			rowObject.contributionPercentage.gameObject.SetActive(managerModel.ContributionPercenatage > 0);
			rowObject.contributionPercentage.text = managerModel.ContributionPercenatage.ToString("P");
		}
	}

	private void SetManagerBoostInfo (rFarmOverviewCell rowObject, mFarmOverview managerModel)
	{
		rowObject.managerBoostTypeIcon.sprite = Singleton<cUtils>.Instance.GetManagerBoostSprite(managerModel.Type, managerModel.BoostType);
		string boostString ;
		float modifier = Singleton<cManager> .Instance.GetManagerBoostFactor (managerModel.Type, managerModel.Rank, managerModel.BoostType);
		// Most texts use the truncated integer, so 1.5 shows as 1; the walking-speed text uses the
		// raw float and shows 1.5.
		int modifierInInt = (int)modifier;

		// CostCutter shows a percentage reduction, and any boost type not matched below falls
		// through to Load Expansion.
		if (managerModel.BoostType == ManagerBoostType.CostCutter) 
		{
			boostString = "-" + modifierInInt + "% Upgrade Cost";
		} 
		else if (managerModel.BoostType == ManagerBoostType.WorkingSpeed) 
		{
			boostString = modifierInInt + "x Loading Speed Boost";
			// Farmer managers relabel the working-speed boost, and tractor managers relabel the
			// movement boost.
			if (managerModel.Type == ManagerType.Farmer)
			{
				boostString = modifierInInt + "x Farming Speed Boost";
			}
		} 
		else if (managerModel.BoostType == ManagerBoostType.MovementSpeed) 
		{
			boostString = modifier + "x Walking Speed Boost";
			if (managerModel.Type == ManagerType.Tractor)
			{
				boostString = modifierInInt + "x Movement Speed Boost";
			}
		} 
		else 
		{
			boostString = modifierInInt + "x Load Expansion";
		}

		rowObject.managerBoostTypeText.text= boostString;
	}

	private rFarmOverviewCell GetCellObject(mFarmOverview manager)
	{
		// The clone takes the prefab's active state, so it is activated explicitly.
		GameObject rowView = GameObject.Instantiate(viewRefs.overViewCellPrefab);
		rowView.SetActive(true);
		// Passing false keeps the prefab's local layout values instead of preserving its world
		// position.
		rowView.transform.SetParent(viewRefs.scrollRectContent, false);
		return rowView.GetComponent<rFarmOverviewCell>();
	}

}
