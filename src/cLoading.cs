using System.Collections;
using ProductManagementSDK;
using UnityEngine;
using UnityEngine.UI;

public class cLoading : Singleton<cLoading> {

	private vLoading _loadingView;
	public bool loadingCompleted;

	public void Open()
	{
        PreLoadData();

        _loadingView = new vLoading();
#if !UNITY_EDITOR
        if (!Singleton<cMasterPrefs>.Instance.IsTutorialComplete && !Singleton<cMasterPrefs>.Instance.IsDataCleared)
        {
            PlayerPrefs.DeleteAll();
            Singleton<cMasterPrefs>.Instance.StorySeen = true;
            Singleton<cMasterPrefs>.Instance.IsDataCleared = true;
            Singleton<cGame>.Instance.ReloadGame();
            return;
        }
        else
        {
            Singleton<cMasterPrefs>.Instance.IsDataCleared = false;
            _loadingView.Open();
        }
#else
        Singleton<cMasterPrefs>.Instance.IsDataCleared = false;
        _loadingView.Open();
#endif
    }

    void OnStoryCompleted()
    {
        _loadingView.Open();
    }

    public void Close()
    {
        loadingCompleted = true;
        _loadingView.Close();
    }

    void PreLoadData()
    {
        ResetEvents();
        Singleton<cEconomyReader>.Instance.Open();
        Singleton<cMasterPrefs>.Instance.Open();
        Singleton<cViewStack>.Instance.Open();
        Singleton<cGameAudio>.Instance.Open();
        Singleton<cGameNotificationHandler>.Instance.Open();
        Singleton<cAds>.Instance.Open();
        Singleton<cLocalNotification>.Instance.Open();
    }

    void ResetEvents()
    {
        cPlayer.ResetAllEvents();
        cUtils.ResetAllEvents();
    }

    public void StartLoading()
    {
        Singleton<cUtils>.Instance.Open();
        Singleton<cManager>.Instance.Open();
        Singleton<cPlayer>.Instance.Open();
        Singleton<cInappHelper>.Instance.LoadInAppData();
        Singleton<cPlayfabServer>.Instance.Open();
        Singleton<cFarm>.Instance.Open();
        Singleton<cTractor>.Instance.Open();
		Singleton<cMiniVan>.Instance.Open();
        Singleton<cNotifications>.Instance.Open();
        Singleton<cHUD>.Instance.Open();
        Singleton<cParticles>.Instance.Open();
        Singleton<cGame>.Instance.Open();
        Singleton<cVideoAds>.Instance.Open();
        Singleton<cGame>.Instance.LoadRespectiveGameState(GameState.GamePlay);
        Singleton<cBirdHandler>.Instance.Open();
        Singleton<cRewardAd>.Instance.Open();
        StartCoroutine(CompleteLoading());
    }

    IEnumerator CompleteLoading()
    {
        yield return new WaitForSeconds(3f);
        ContinentID currentContinentID = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
        RegionID currentRegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
        var farmModels = Singleton<cPlayer>.Instance.GetPlayerFarms(currentContinentID, currentRegionID);
        if (farmModels.Count == 0 && currentContinentID == ContinentID.Asia && currentRegionID == RegionID.India && Singleton<cPlayer>.Instance.GetRegionPrestigeIndex(currentContinentID, currentRegionID) == 0)
        {
            PMSServerController.SharedInstance().SendEvent(PMSEventName.login, string.Empty, 0, 0, string.Empty);
            PMSServerController.SharedInstance().SendEvent(PMSEventName.tutorialStart, string.Empty, 0, 0, string.Empty);
            PMSUserData.sharedData().setTutorialMode(true);
            Singleton<cHUD>.Instance.ShowTutorialStep(1);
        }
        else
        {
			Singleton<cDailyBonus>.Instance.CheckForDailyBonus();
			Singleton<cGame>.Instance.OpenWelcomeBack();
            if (Singleton<cMasterPrefs>.Instance.SessionCount > 1)
            {
                Singleton<cAds>.Instance.ShowBannerAd((state, size) =>
                {
                    Singleton<cHUD>.Instance.AdjustBottomPanelForBanner(state == 0, size);
                    Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.BannerAdImpression);
                });
            }
        }
        Close();
        Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.AppOpen);
        eMissionEvents.UpdateUnlockCropMission(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);
    }
}
