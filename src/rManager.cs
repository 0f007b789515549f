using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reference holder of the "Managers" view: the stage's assigned manager, the hire price and one
/// row per manager of that stage, placed under the view itself ("Managers/manager0/assignButton").
/// </summary>
public class rManager : MonoBehaviour
{
	public RectTransform uiContainer;
	public Button blockerButton;
	public Button closeButton;
	public Text titleText;
	public Text assignedManagerText;
	public Button unassignButton;
	public Text boostStateText;
	public Button boostButton;
	public Text hireCostText;
	public Button hireButton;
	public rManagerCell managerCellPrefab;

	private void Awake ()
	{
		managerCellPrefab.gameObject.SetActive (false);
	}
}


/// <summary>
/// One row of the "Managers" view: a hired manager with rank, boost, state, assign and sell.
/// </summary>
public class rManagerCell : MonoBehaviour
{
	public Text nameText;
	public Text rankText;
	public Text boostText;
	public Text stateText;
	public Button assignButton;
	public Text sellPriceText;
	public Button sellButton;
}
