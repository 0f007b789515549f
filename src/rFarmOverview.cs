using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reference holder of the "FarmOverview" view, which vFarmOverview fills with one row per farm,
/// the tractor and the mini vans.
/// </summary>
public class rFarmOverview : MonoBehaviour
{
	public RectTransform uiContainer;
	public Button blockerButton;
	public Button closeButton;
	public Button activateAllBoostsButton;
	public Text totatExtractionPerSec;
	public RectTransform scrollRectContent;
	public GameObject overViewCellPrefab;

	private void Awake ()
	{
		overViewCellPrefab.SetActive (false);
	}

	/// <summary>
	/// The ad's answer for "activate all": 0 means it was watched to the end.
	/// </summary>
	public void OnRewardedVideoComplete (int adComplete)
	{
		Singleton<cFarmOverview>.Instance.OnRewardedVideoComplete (adComplete);
	}
}
