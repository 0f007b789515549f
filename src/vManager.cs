/*
 * Opens the Managers dialog through the view stack and keeps its rManager references in viewRefs.
 * All the buttons report to cManagerView, and each setter writes into viewRefs, so Open must run
 * before any setter. PopulateManagers can run again on an open view: it destroys the rows it made
 * last time and builds one row per manager. Close destroys the view and clears viewRefs, and a
 * second Close does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "Managers" view: title, the assigned manager with its unassign button, the hire price and
/// button, and one row ("manager0", "manager1", ...) per hired manager of the stage.
/// </summary>
public class vManager
{
	private rManager viewRefs;
	private List<GameObject> rows = new List<GameObject> ();

	public void Open (string title)
	{
		// The view stack's close action is cManagerView.Close, so a close that comes from the
		// stack goes through the controller too.
		GameObject viewObject = Singleton<cViewStack>.Instance.CreateView ("Managers", GameState.GamePlay, Singleton<cManagerView>.Instance.Close, ViewScreenType.Dialog, Layer.Top, false);
		viewRefs = viewObject.GetComponent<rManager> ();
		Singleton<cAnimation>.Instance.PlayPunchAnimation (viewRefs.uiContainer, 0.15f);

		viewRefs.titleText.text = title;
		// The blocker (the backdrop) and the close button share one handler.
		viewRefs.blockerButton.onClick.AddListener (CloseButtonClicked);
		viewRefs.closeButton.onClick.AddListener (CloseButtonClicked);
		viewRefs.hireButton.onClick.AddListener (Singleton<cManagerView>.Instance.HireButtonClicked);
		viewRefs.unassignButton.onClick.AddListener (Singleton<cManagerView>.Instance.UnassignButtonClicked);
		viewRefs.boostButton.onClick.AddListener (Singleton<cManagerView>.Instance.BoostButtonClicked);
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
		// Closes through the controller, which is also the close action given to the view stack.
		Singleton<cManagerView>.Instance.Close ();
	}

	public void SetHireCost (double cost)
	{
		// Needs an open view, since viewRefs is null before Open and after Close.
		viewRefs.hireCostText.text = "Hire: " + Singleton<cUtils>.Instance.GetUICurrency (cost);
	}

	public void SetAssignedManager (mPlayerManager playerManager)
	{
		// Unassigning is possible only while a manager is assigned.
		viewRefs.unassignButton.interactable = playerManager != null;

		if (playerManager == null)
		{
			viewRefs.assignedManagerText.text = "No Manager Assigned!";
			return;
		}

		viewRefs.assignedManagerText.text = "Assigned: " + playerManager.Name + " (" + playerManager.Rank + ") " + Singleton<cManagerView>.Instance.GetBoostString (playerManager);
	}

	/// <summary>
	/// The assigned manager's boost: running, waiting for its ready time, or ready to tap.
	/// </summary>
	public void SetBoostState (mPlayerManager playerManager)
	{
		// The button follows only the ready time. A boost that is running while its ready time is
		// already zero leaves the button enabled. The text checks the boost time first: with 30
		// boost and 300 ready remaining, it shows "Boost " and the formatted 30, and the button is
		// disabled.
		viewRefs.boostButton.interactable = playerManager != null && playerManager.RemainingReadyTime <= 0;

		if (playerManager == null)
			viewRefs.boostStateText.text = string.Empty;
		else if (playerManager.RemainingBoostTime > 0)
			viewRefs.boostStateText.text = "Boost " + Singleton<cUtils>.Instance.GetUITimeFormat (playerManager.RemainingBoostTime).Trim ();
		else if (playerManager.RemainingReadyTime > 0)
			viewRefs.boostStateText.text = "Ready in " + Singleton<cUtils>.Instance.GetUITimeFormat (playerManager.RemainingReadyTime).Trim ();
		else
			viewRefs.boostStateText.text = "Boost Ready";
	}

	public void PopulateManagers (List<mPlayerManager> managers)
	{
		// Old rows are hidden at once, since Destroy takes effect only at the end of the frame.
		foreach (GameObject row in rows)
		{
			row.SetActive (false);
			Object.Destroy (row);
		}
		rows.Clear ();

		// Rows are named after their index in the list, so the first manager's row is "manager0".
		for (int i = 0; i < managers.Count; i++)
		{
			mPlayerManager manager = managers [i];
			// Each row is cloned from the cell prefab the view references. SetActive(true) shows
			// the clone even if that template is inactive.
			GameObject rowObject = Object.Instantiate (viewRefs.managerCellPrefab.gameObject);
			rowObject.name = "manager" + i;
			// Passing false keeps the prefab's local position and scale under the view.
			rowObject.transform.SetParent (viewRefs.transform, false);
			rowObject.SetActive (true);
			rows.Add (rowObject);

			rManagerCell cell = rowObject.GetComponent<rManagerCell> ();
			cell.nameText.text = manager.Name;
			cell.rankText.text = manager.Rank.ToString ();
			cell.boostText.text = Singleton<cManagerView>.Instance.GetBoostString (manager);
			cell.stateText.text = manager.IsAssigned ? "Assigned" : "Available";
			// The sell price is half the purchase cost, rounded down: 1250 gives 625, and 125
			// gives 62.
			cell.sellPriceText.text = "Sell: " + Singleton<cUtils>.Instance.GetUICurrency (System.Math.Floor (manager.PurchaseCost / 2));
			// An assigned manager can be neither assigned again nor sold.
			cell.assignButton.interactable = !manager.IsAssigned;
			cell.sellButton.interactable = !manager.IsAssigned;
			// The lambdas capture manager, a fresh local in each pass, so each row's buttons act
			// on that row's manager.
			cell.assignButton.onClick.AddListener (() => Singleton<cManagerView>.Instance.AssignButtonClicked (manager));
			cell.sellButton.onClick.AddListener (() => Singleton<cManagerView>.Instance.SellButtonClicked (manager));
		}
	}
}
