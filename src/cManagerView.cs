/*
 * Drives one manager screen at a time. The private Open records which stage it shows (a farm patch
 * is given only for farmers), builds the vManager view and subscribes UpdateBoostState to
 * cUtils.OnEverySecond, which Close removes again. Each button handler changes manager state
 * through cManager or cGameplay, and for a farm patch also through the patch's model and view. It
 * then calls Refresh to push the hire cost, assigned manager, boost state and manager list back
 * into the view. A manager ID of -1 means the stage has no manager.
 */
using UnityEngine;

/// <summary>
/// The manager screen of one stage: a farm patch, the tractor or the mini vans. It hires, assigns,
/// unassigns and sells that stage's managers through cManager, cGameplay and cPlayer.
/// </summary>
public class cManagerView : Singleton<cManagerView>
{
	/// <summary>
	/// Null while the screen is closed; Refresh, UpdateBoostState and Close all check it before
	/// touching the view.
	/// </summary>
	private vManager _managerView;
	private ManagerType _managerType;
	/// <summary>
	/// Set only for ManagerType.Farmer; tractor and mini van screens leave it null, so only the
	/// farmer branches read it.
	/// </summary>
	private vFarmPatch _farmPatch;

	#region Open / Close

	/// <summary>
	/// Opens the screen for the tractor or the mini vans.
	/// </summary>
	public void Open (ManagerType managerType)
	{
		Open (managerType, null);
	}

	/// <summary>
	/// Opens the screen for one farm patch.
	/// </summary>
	public void Open (vFarmPatch farmPatch)
	{
		Open (ManagerType.Farmer, farmPatch);
	}

	private void Open (ManagerType managerType, vFarmPatch farmPatch)
	{
		// Closing any open screen first drops its per-second subscription, so reopening never
		// subscribes UpdateBoostState twice.
		Close ();
		_managerType = managerType;
		_farmPatch = farmPatch;
		_managerView = new vManager ();
		_managerView.Open (GetTitle ());
		Refresh ();
		// Keeps the view's boost countdown updating once a second until Close unsubscribes.
		cUtils.OnEverySecond += UpdateBoostState;
	}

	public void Close ()
	{
		if (_managerView == null)
			return;

		cUtils.OnEverySecond -= UpdateBoostState;
		vManager managerView = _managerView;
		// The field is cleared before the view closes, so a call back into Close during that
		// teardown returns at the null check.
		_managerView = null;
		managerView.Close ();
	}

	#endregion

	#region Actions

	/// <summary>
	/// Charges coins from the current continent's total for the next hire of this stage type in the
	/// current region.
	/// </summary>
	public void HireButtonClicked ()
	{
		ContinentID continentID = Singleton<cGameplay>.Instance.CurrentContinentID;
		RegionID regionID = Singleton<cGameplay>.Instance.CurrentRegionID;
		double cost = Singleton<cManager>.Instance.GetNextManagerCost (continentID, regionID, _managerType);

		// With too few coins nothing is charged or hired; e.g. 900 coins against a cost of 1000
		// only shows the message.
		if (Singleton<cPlayer>.Instance.GetTotalCoins (continentID) < cost)
		{
			Singleton<cGameplay>.Instance.ShowNoEnoughCoins ();
			return;
		}

		Singleton<cPlayer>.Instance.SubtractCoins (continentID, cost);
		Singleton<cManager>.Instance.HireManager (continentID, regionID, _managerType);
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.HireManager);
		Singleton<cAdjust>.Instance.SendEvent (AdjustEventType.HireManager);
		Refresh ();
	}

	public void AssignButtonClicked (mPlayerManager playerManager)
	{
		ContinentID continentID = Singleton<cGameplay>.Instance.CurrentContinentID;
		RegionID regionID = Singleton<cGameplay>.Instance.CurrentRegionID;

		// A stage holds one manager, so the current one is unassigned first; that call also
		// refreshes the view once before the final Refresh.
		if (GetAssignedManager () != null)
			UnassignButtonClicked ();

		if (_managerType == ManagerType.Tractor)
		{
			Singleton<cGameplay>.Instance.AssignTractorManager (playerManager);
		}
		else if (_managerType == ManagerType.MiniVan)
		{
			Singleton<cGameplay>.Instance.AssignMiniVanManager (playerManager);
		}
		else
		{
			Singleton<cManager>.Instance.AssignManager (continentID, regionID, playerManager.ID);
			// The manager ID goes to cManager, the farm's model (saved through UpdatePlayerFarm)
			// and the patch view, so all three name the same manager.
			_farmPatch.playerFarmModel.ManagerID = playerManager.ID;
			Singleton<cGameplay>.Instance.UpdatePlayerFarm (_farmPatch.playerFarmModel);
			_farmPatch.AssignManager (Singleton<cManager>.Instance.GetManager (continentID, regionID, playerManager.ID));
		}

		Refresh ();
	}

	public void UnassignButtonClicked ()
	{
		ContinentID continentID = Singleton<cGameplay>.Instance.CurrentContinentID;
		RegionID regionID = Singleton<cGameplay>.Instance.CurrentRegionID;

		if (_managerType == ManagerType.Tractor)
		{
			if (Singleton<cGameplay>.Instance.PlayerTractorManager != null)
				Singleton<cGameplay>.Instance.UnassignTractorManager (true);
		}
		else if (_managerType == ManagerType.MiniVan)
		{
			if (Singleton<cGameplay>.Instance.PlayerMiniVanManager != null)
				Singleton<cGameplay>.Instance.UnassignMiniVanManager (true);
		}
		else if (_farmPatch.playerFarmModel.ManagerID != -1)
		{
			Singleton<cManager>.Instance.UnassignManager (continentID, regionID, _farmPatch.playerFarmModel.ManagerID);
			_farmPatch.playerFarmModel.ManagerID = -1;
			Singleton<cGameplay>.Instance.UpdatePlayerFarm (_farmPatch.playerFarmModel);
			_farmPatch.UnassignManager ();
		}

		Refresh ();
	}

	/// <summary>
	/// A ready manager boosts its stage for its boost time, then waits its ready time.
	/// </summary>
	public void BoostButtonClicked ()
	{
		mPlayerManager playerManager = GetWorkingManager ();
		// With no working manager, or one still waiting out its ready time, the boost is not
		// applied.
		if (playerManager == null || playerManager.RemainingReadyTime > 0)
			return;

		Singleton<cGameplay>.Instance.ApplyManagerBoost (playerManager);

		if (_managerType == ManagerType.Farmer)
		{
			_farmPatch.PlayBoostAnimation ();
			_farmPatch.UpdateManagerBoost ();
		}
		else
		{
			Singleton<cGameplay>.Instance.PlayBoostAnimation (_managerType);
			Singleton<cGameplay>.Instance.UpdateManagerStateBoost (playerManager);
		}

		// Updates the view's boost state at once rather than at the next per-second tick.
		UpdateBoostState ();
	}

	/// <summary>
	/// Sells by ID in the current continent and region, then Refresh redraws cost and list from
	/// cManager.
	/// </summary>
	public void SellButtonClicked (mPlayerManager playerManager)
	{
		Singleton<cManager>.Instance.SellManager (Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, playerManager.ID);
		Refresh ();
	}

	#endregion

	#region Helpers

	/// <summary>
	/// The manager now working at this screen's stage, or null.
	/// </summary>
	private mPlayerManager GetAssignedManager ()
	{
		// -1 stands for no manager, the same value UnassignButtonClicked writes to a farm's model.
		int managerID = -1;

		if (_managerType == ManagerType.Tractor)
			managerID = Singleton<cGameplay>.Instance.PlayerTractor.ManagerID;
		else if (_managerType == ManagerType.MiniVan)
			managerID = Singleton<cGameplay>.Instance.PlayerMiniVan.ManagerID;
		else
			managerID = _farmPatch.playerFarmModel.ManagerID;

		if (managerID == -1)
			return null;

		// Looks the ID up in the current continent and region, giving cManager's record rather
		// than the stage's own object that GetWorkingManager returns.
		return Singleton<cManager>.Instance.GetManager (Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, managerID);
	}

	/// <summary>
	/// The assigned manager object the stage itself works with, so a boost reaches it.
	/// </summary>
	private mPlayerManager GetWorkingManager ()
	{
		if (_managerType == ManagerType.Tractor)
			return Singleton<cGameplay>.Instance.PlayerTractorManager;

		if (_managerType == ManagerType.MiniVan)
			return Singleton<cGameplay>.Instance.PlayerMiniVanManager;

		return _farmPatch.playerManager;
	}

	private void UpdateBoostState ()
	{
		if (_managerView != null)
			_managerView.SetBoostState (GetWorkingManager ());
	}

	private string GetTitle ()
	{
		if (_managerType == ManagerType.Tractor)
			return "Tractor Managers";

		if (_managerType == ManagerType.MiniVan)
			return "Mini Van Managers";

		// E.g. farm number 3 gives "Farm 3 Managers".
		return "Farm " + _farmPatch.playerFarmModel.FarmNumber + " Managers";
	}

	private void Refresh ()
	{
		// A closed screen has no view to update, so actions taken then only change game state.
		if (_managerView == null)
			return;

		ContinentID continentID = Singleton<cGameplay>.Instance.CurrentContinentID;
		RegionID regionID = Singleton<cGameplay>.Instance.CurrentRegionID;

		_managerView.SetHireCost (Singleton<cManager>.Instance.GetNextManagerCost (continentID, regionID, _managerType));
		_managerView.SetAssignedManager (GetAssignedManager ());
		_managerView.SetBoostState (GetWorkingManager ());
		_managerView.PopulateManagers (Singleton<cManager>.Instance.GetManagers (continentID, regionID, _managerType));
	}

	/// <summary>
	/// What a manager's boost does, e.g. "2x Farming Speed for 1m".
	/// </summary>
	public string GetBoostString (mPlayerManager playerManager)
	{
		float factor = Singleton<cManager>.Instance.GetManagerBoostFactor (playerManager.Type, playerManager.Rank, playerManager.BoostType);
		int boostTime = Singleton<cManager>.Instance.GetManagerBoostTime (playerManager.Type, playerManager.Rank);
		string boostString;

		// UpgradeCost factors read as a percentage and are truncated, so 25.5 shows "-25% Upgrade
		// Cost"; the other boost types read as multipliers, e.g. 1.5 gives "1.5x".
		if (playerManager.BoostType == ManagerBoostType.UpgradeCost)
			boostString = "-" + (int)factor + "% Upgrade Cost";
		else if (playerManager.BoostType == ManagerBoostType.WorkingSpeed)
			boostString = factor + "x " + (playerManager.Type == ManagerType.Farmer ? "Farming" : "Loading") + " Speed";
		else if (playerManager.BoostType == ManagerBoostType.MovementSpeed)
			boostString = factor + "x " + (playerManager.Type == ManagerType.Tractor ? "Movement" : "Walking") + " Speed";
		else
			boostString = factor + "x Load Expansion";

		// Trim removes any leading or trailing spaces from the formatted time before it is
		// appended.
		return boostString + " for " + Singleton<cUtils>.Instance.GetUITimeFormat (boostTime).Trim ();
	}

	#endregion
}
