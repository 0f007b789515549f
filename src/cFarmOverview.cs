/*
 * Builds the farm overview of the current continent and region and hands it to a vFarmOverview.
 * GetOverviewRows makes one row per player farm, then a tractor row if the tractor is added and a
 * mini van row if any van exists, each through GetOverviewRow. A non-null _farmOverviewView marks
 * the overview as open: Open replaces any view already shown, and a finished ad rebuilds it only
 * while it is open.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The farm overview: one row per farm of the current region, then the tractor and the mini vans,
/// each with its manager, boost and extraction per second, and the region's total.
/// </summary>
public class cFarmOverview : Singleton<cFarmOverview>
{
	private vFarmOverview _farmOverviewView;

	public void Open ()
	{
		// Closing first means a second Open replaces the shown view instead of stacking another.
		Close ();

		List<mFarmOverview> rows = GetOverviewRows ();
		// The all-managers button is active only if at least one row has a manager; three
		// unmanaged farms leave it off.
		bool anyManagerAssigned = false;
		foreach (mFarmOverview row in rows)
		{
			anyManagerAssigned |= row.IsManagerAssigned;
		}

		_farmOverviewView = new vFarmOverview ();
		_farmOverviewView.Open ();
		_farmOverviewView.PopulateManagerData (rows.ToArray ());
		_farmOverviewView.UpdateFarmsExtraction (Singleton<cPlayer>.Instance.GetTotalFarmsExtractionPerSecond (Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID));
		_farmOverviewView.SetActiveAllButtonState (anyManagerAssigned);
	}

	public void Close ()
	{
		if (_farmOverviewView == null)
			return;

		// The field is cleared before the view closes, so a Close reached again during that call
		// finds no view and returns.
		vFarmOverview farmOverviewView = _farmOverviewView;
		_farmOverviewView = null;
		farmOverviewView.Close ();
	}

	/// <summary>
	/// A watched ad forces every assigned manager's boost; the rows are then built again.
	/// </summary>
	public void OnRewardedVideoComplete (int adComplete)
	{
		// Only 0 counts as a watched ad; any other value grants nothing.
		if (adComplete != 0)
		{
			Debug.Log ("User Cancel or Press Ads skip");
			return;
		}

		Singleton<cGameplay>.Instance.ForceActivateAllManagersBoosts ();

		// Rebuilt only if the overview is still open, so the rows show the forced boosts.
		if (_farmOverviewView != null)
			Open ();
	}

	private List<mFarmOverview> GetOverviewRows ()
	{
		ContinentID continentID = Singleton<cGameplay>.Instance.CurrentContinentID;
		RegionID regionID = Singleton<cGameplay>.Instance.CurrentRegionID;
		List<mFarmOverview> rows = new List<mFarmOverview> ();

		List<mPlayerFarm> playerFarms = Singleton<cPlayer>.Instance.GetPlayerFarms (continentID, regionID);
		double totalExtraction = Singleton<cPlayer>.Instance.GetTotalFarmsExtractionPerSecond (continentID, regionID);

		foreach (mPlayerFarm playerFarm in playerFarms)
		{
			double extraction = Singleton<cFarm>.Instance.GetTotalExtraction (playerFarm.FarmNumber, playerFarm.Level, continentID, regionID);
			mFarmOverview row = GetOverviewRow ("Farm " + playerFarm.FarmNumber, playerFarm.ManagerID, extraction);
			// A fraction, not a percent: 50 of a 200 per second total gives 0.25. Unmanaged rows
			// and a zero total keep the default.
			if (row.IsManagerAssigned && totalExtraction > 0)
				row.ContributionPercenatage = extraction / totalExtraction;
			rows.Add (row);
		}

		if (Singleton<cGameplay>.Instance.isTractorAdded)
		{
			// The tractor's transportation depends on how many farms the region has.
			double transportation = Singleton<cTractor>.Instance.GetTotalTransportation (Singleton<cPlayer>.Instance.GetTractorLevel (continentID, regionID), playerFarms.Count, continentID, regionID);
			rows.Add (GetOverviewRow ("Tractor", Singleton<cGameplay>.Instance.PlayerTractor.ManagerID, transportation));
		}

		if (Singleton<cGameplay>.Instance.miniVansList != null && Singleton<cGameplay>.Instance.miniVansList.Count > 0)
		{
			double transportation = Singleton<cMiniVan>.Instance.GetTotalTransportation (Singleton<cPlayer>.Instance.GetMiniVanLevel (continentID, regionID), continentID, regionID);
			rows.Add (GetOverviewRow ("Mini Van", Singleton<cGameplay>.Instance.PlayerMiniVan.ManagerID, transportation));
		}

		return rows;
	}

	private mFarmOverview GetOverviewRow (string infoString, int managerID, double extractionPerSecond)
	{
		mPlayerManager playerManager = null;
		// -1 means no manager, and a lookup that finds none also gives an unmanaged row.
		if (managerID != -1)
			playerManager = Singleton<cManager>.Instance.GetManager (Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, managerID);

		mFarmOverview row = playerManager != null ? new mFarmOverview (playerManager) : new mFarmOverview ();
		row.InfoString = infoString;
		row.IsManagerAssigned = playerManager != null;
		row.TotalExtractionPerSecond = extractionPerSecond;
		return row;
	}
}
