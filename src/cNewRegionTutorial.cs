/*
 * Looks up the next region to unlock on the selected continent and shows a dialog with that crop's
 * name and its unlock cost. The map button closes the dialog, switches to the map and has cMap
 * point at that region's unlock. The view registers cNewRegionTutorial.Close with the view stack,
 * so clearing the dialogs goes through the controller and clears its view field too.
 */
using UnityEngine;

/// <summary>
/// Opened when tutorial step 8 closes (cGameplay.StartTomatoUnlockTutorial): tells the player the
/// next crop can be bought and leads to the map with that crop's unlock button pointed out.
/// </summary>
public class cNewRegionTutorial : Singleton<cNewRegionTutorial>
{
    #region Private Fields
    private vNewRegionTutorial _tutorialView;
    private mRegionUnlockInfo _regionInfo;
    #endregion

    #region Public Methods
    public void Open()
    {
        // Any dialog still open is closed first, so a repeated Open never leaves a second one
        // behind.
        Close();

        _regionInfo = Singleton<cPlayer>.Instance.GetNextRegionUnlockInfo(Singleton<cPlayer>.Instance.CurrentSelectedContinentID);
        // With no region info, no dialog opens, and a later MapButtonClicked would have no region
        // to point at.
        if (_regionInfo == null)
        {
            return;
        }

        double unlockCost = Singleton<cPlayer>.Instance.GetRegionUnlockCost(_regionInfo.ContinentID, _regionInfo.RegionID);
        _tutorialView = new vNewRegionTutorial();
        _tutorialView.Open(_regionInfo.RegionName, unlockCost);
    }

    public void Close()
    {
        if (_tutorialView == null)
        {
            return;
        }

        // The field is emptied before the view is destroyed, so any Close that runs during or
        // after this returns at once.
        vNewRegionTutorial tutorialView = _tutorialView;
        _tutorialView = null;
        tutorialView.Close();
    }

    public void MapButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Close();
        Singleton<cGame>.Instance.LoadRespectiveGameState(GameState.Map);
        // Close leaves _regionInfo set, so the region read here is still the one the dialog
        // showed.
        Singleton<cMap>.Instance.ShowUnlockTutorial(_regionInfo.RegionID);
    }
    #endregion
}

public class vNewRegionTutorial
{
    private rNewRegionTutorial viewRefs;

    public void Open(string regionName, double unlockCost)
    {
        // The dialog is not persistent, so PeekAllViews closes it through the controller's Close.
        GameObject viewObject = Singleton<cViewStack>.Instance.CreateView("NewRegionTutorial", GameState.GamePlay, Singleton<cNewRegionTutorial>.Instance.Close, ViewScreenType.Dialog, Layer.Top, false);
        viewRefs = viewObject.GetComponent<rNewRegionTutorial>();

        viewRefs.titleText.text = "New Crop: " + regionName;
        viewRefs.messageText.text = string.Format("You have enough coins to grow {0}! Open the map and unlock it for {1}.", regionName, Singleton<cUtils>.Instance.GetUICurrency(unlockCost));

        viewRefs.mapButton.onClick.AddListener(Singleton<cNewRegionTutorial>.Instance.MapButtonClicked);
        cUtils.AddTutorialArrow(viewRefs.mapButton.transform);
    }

    public void Close()
    {
        if (viewRefs == null)
        {
            return;
        }

        Object.Destroy(viewRefs.gameObject);
        viewRefs = null;
    }
}
