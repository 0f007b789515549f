/*
 * Coordinates game-level flow: it opens the controller for a requested state, reloads the active
 * scene, and handles pause and resume. On pause it stores the current time for the selected
 * continent and region, and on resume it shows the welcome screen after a short delay. Offline
 * earnings come from that stored time, capped at kMaxOfflineTime seconds and multiplied by the
 * region's idle cash.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

public class cGame : Singleton<cGame>
{
	#region Member Variable
	private GameState _currentGameState;

	#endregion

	#region Get n Set
	public GameState CurrentGameState 
	{
		get
		{
			return _currentGameState;
		}

		set
		{
			_currentGameState = value;
		}
	}
	#endregion

	#region Methods
	public void Open()
	{

	}

	public void Close()
	{

	}

	// Show Ui as per game state
	public void LoadRespectiveGameState(GameState gameState)
	{
		// Only GamePlay and Map open a controller; every other state does nothing.
		switch (gameState)
		{
		case GameState.GamePlay:
			Singleton<cGameplay>.Instance.Open();
			break;
		case GameState.Map:
			Singleton<cMap>.Instance.Open();
			break;
		default:
			break;
		}
	}

	public void ReloadGame()
	{
		// Hides the banner before the scene reloads.
		Singleton<cAds>.Instance.HideBannerAd();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	// check if its offline value
	public void GameResume()
	{
		OpenWelcomeBack ();
		Singleton<cAnalytics>.Instance.GameResumed();
	}

	public void GamePaused()
	{
		// Exceptions are logged and not rethrown, so a failure in this block does not escape the
		// pause handler.
		try
		{
			// save the last game play time
			SaveLastGameTime();
			Singleton<cAnalytics>.Instance.GamePaused();

			if (Singleton<cMasterPrefs>.Instance.IsNotificationOn)
			{
				Singleton<cLocalNotification>.Instance.CancelNotifications();
				Singleton<cLocalNotification>.Instance.CreateNotifications();
			}
		}
		catch (Exception e)
		{
			Singleton<ElastecServer>.Instance.LogException(e);
		}
	}

	public void OpenWelcomeBack()
	{
		StartCoroutine(WaitAndOpenWelcomeScreen());
	}

	IEnumerator WaitAndOpenWelcomeScreen ()
	{
		// Waits half a second of scaled game time, then swaps the map for the welcome screen.
		yield return new WaitForSeconds (0.5f);
		Singleton<cWelcome>.Instance.Open();
		Singleton<cMap>.Instance.Close();
	}

	public double GetContinentOfflineGeneration()
	{
		return GetContinentOfflineGeneration(Singleton<cPlayer> .Instance.CurrentSelectedContinentID);
	}

	public double GetContinentOfflineGeneration(ContinentID continentsID)
	{
		double totalOfflineGeneration = 0;
		// Sums the offline generation of every RegionID value for the given continent.
		Array enumRegionValues = Enum.GetValues(typeof(RegionID));
		foreach (RegionID regionID in enumRegionValues)
		{
			totalOfflineGeneration += GetOfflineGeneration(continentsID, regionID);
		}
		return totalOfflineGeneration;
	}

	public double GetOfflineGeneration()
	{
		return GetOfflineGeneration(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, 
			Singleton<cPlayer>.Instance.CurrentSelectedRegionID);
	}

	public double GetOfflineGeneration(ContinentID continentsID, RegionID regionID)
	{
		int offlineTime = GetOfflineTime(continentsID, regionID);
		double idleGeneration = Singleton<cPlayer> .Instance.GetIdleCash(continentsID, regionID);
		// Example: 1000 offline seconds with an idle cash of 5 gives 5000.
		return (offlineTime * idleGeneration);
	}

	public int GetOfflineTime(ContinentID continentID, RegionID regionID)
	{
		int lastTime = Singleton<cMasterPrefs>.Instance.GetLastGamePlayTime(continentID, regionID);
		int elapsedTime = Singleton<cUtils>.Instance.GetTimeDifference(lastTime);
		// Caps the elapsed time; for example 400000 seconds becomes 259200.
		return Mathf.Min(elapsedTime, kGame.kMaxOfflineTime);
	}

	public int GetOfflineTime()
	{
		return GetOfflineTime(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);
	}

	// Save last gameplay current time, for offline case, this will save current time  when game goes to background
	public void SaveLastGameTime()
	{
		ContinentID continentID = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
		RegionID regionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
		int currentTime = Singleton<cUtils>.Instance.GetSystemTimeNow();
		// Writes the value that GetOfflineTime later reads for the same continent and region.
		Singleton<cMasterPrefs>.Instance.SetLastGamePlayTime (continentID, regionID, currentTime);
	}
	#endregion
}
