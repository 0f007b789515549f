using System;
using UnityEngine;

/// <summary>
/// The crop map over the economy's region unlock info, opened over gameplay from the HUD
/// (cGame.LoadRespectiveGameState(GameState.Map)). An unlocked crop can be chosen and gameplay
/// reopens in it; the next locked crop shows its price and can be unlocked with coins.
/// </summary>
public class cMap : Singleton<cMap>
{
    #region Private Fields
    private vMap _mapView;
    #endregion

    #region Public Methods
    public void Open()
    {
        Close();

        Singleton<cGame>.Instance.CurrentGameState = GameState.Map;
        _mapView = new vMap();
        _mapView.Open();

        ContinentID continentID = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
        mRegionUnlockInfo nextRegionInfo = Singleton<cPlayer>.Instance.GetNextRegionUnlockInfo(continentID);
        foreach (mRegionUnlockInfo regionInfo in Singleton<cEconomyReader>.Instance.RegionUnlockInfoDictionary.Values)
        {
            if (regionInfo.ContinentID != continentID)
            {
                continue;
            }

            if (Singleton<cPlayer>.Instance.CheckRegionUnlocked(continentID, regionInfo.RegionID))
            {
                bool isSelected = regionInfo.RegionID == Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
                _mapView.AddUnlockedCrop(regionInfo, isSelected);
            }
            else
            {
                // Crops unlock in order: only the next one can be bought.
                bool canUnlock = nextRegionInfo != null && nextRegionInfo.RegionID == regionInfo.RegionID;
                _mapView.AddLockedCrop(regionInfo, Singleton<cPlayer>.Instance.GetRegionUnlockCost(continentID, regionInfo.RegionID), canUnlock);
            }
        }
    }

    public void Close()
    {
        if (_mapView == null)
        {
            return;
        }

        vMap mapView = _mapView;
        _mapView = null;
        mapView.Close();
        Singleton<cGame>.Instance.CurrentGameState = GameState.GamePlay;
    }

    /// <summary>
    /// Points the tutorial arrow at a crop's unlock button (the new-region tutorial).
    /// </summary>
    public void ShowUnlockTutorial(RegionID regionID)
    {
        if (_mapView != null)
        {
            _mapView.AddUnlockTutorialArrow(regionID);
        }
    }

    public void CropSelected(RegionID regionID)
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Close();
        if (regionID != Singleton<cPlayer>.Instance.CurrentSelectedRegionID)
        {
            OpenRegion(regionID);
        }
    }

    /// <summary>
    /// The cost is floored before both the check and the charge, as the farm unlock does. Too few
    /// coins: a message and nothing charged.
    /// </summary>
    public void UnlockCropClicked(mRegionUnlockInfo regionInfo)
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        double unlockCost = Math.Floor(Singleton<cPlayer>.Instance.GetRegionUnlockCost(regionInfo.ContinentID, regionInfo.RegionID));
        if (unlockCost > Singleton<cPlayer>.Instance.GetTotalCoins(regionInfo.ContinentID))
        {
            Singleton<cGameplay>.Instance.ShowNoEnoughCoins();
            return;
        }

        Singleton<cPlayer>.Instance.SubtractCoins(regionInfo.ContinentID, unlockCost);

        mRegion region = new mRegion();
        region.RegionName = regionInfo.RegionName;
        region.RegionMultiplier = regionInfo.RegionPrestigeList[0].RegionMultiplier;
        Singleton<cPlayer>.Instance.AddRegion(regionInfo.ContinentID, region);

        eMissionEvents.UpdateUnlockCropMission(regionInfo.ContinentID, regionInfo.RegionID);
        Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.CropUnlocked);
        Singleton<cAnalytics>.Instance.SendEvent("CropUnlocked", regionInfo.RegionName);
        Singleton<cGameAnalytics>.Instance.SendDesignEvent("CropUnlocked", regionInfo.RegionName);

        Close();
        OpenRegion(regionInfo.RegionID);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// The crop left keeps its last play time (its farms go on earning while away), the new crop
    /// becomes the selected one (saved) and the game reloads, so gameplay opens again with that
    /// crop's own farms, tractor and vans and nothing of the crop left runs on.
    /// </summary>
    private void OpenRegion(RegionID regionID)
    {
        Singleton<cGame>.Instance.SaveLastGameTime();
        Singleton<cPlayer>.Instance.CurrentSelectedRegionID = regionID;
        Singleton<cGame>.Instance.ReloadGame();
    }
    #endregion
}

public class vMap
{
    private rMap viewRefs;

    public void Open()
    {
        GameObject viewObject = Singleton<cViewStack>.Instance.CreateView("Map", GameState.Map, Singleton<cMap>.Instance.Close, ViewScreenType.FullScreen, Layer.Top, false);
        viewRefs = viewObject.GetComponent<rMap>();

        viewRefs.titleText.text = "Crops";
        // The cell is a template: each crop gets a copy.
        viewRefs.cropCellPrefab.SetActive(false);

        viewRefs.closeButton.onClick.AddListener(Singleton<cMap>.Instance.Close);
    }

    public void Close()
    {
        if (viewRefs == null)
        {
            return;
        }

        UnityEngine.Object.Destroy(viewRefs.gameObject);
        viewRefs = null;
    }

    public void AddUnlockedCrop(mRegionUnlockInfo regionInfo, bool isSelected)
    {
        rMapCrop cell = GetCellObject(regionInfo);
        cell.stateText.text = isSelected ? "Playing" : "Unlocked";
        cell.priceText.gameObject.SetActive(false);
        cell.unlockButton.gameObject.SetActive(false);

        RegionID regionID = regionInfo.RegionID;
        cell.selectButton.onClick.AddListener(delegate
        {
            Singleton<cMap>.Instance.CropSelected(regionID);
        });
    }

    public void AddLockedCrop(mRegionUnlockInfo regionInfo, double unlockCost, bool canUnlock)
    {
        rMapCrop cell = GetCellObject(regionInfo);
        cell.stateText.text = "Locked";
        cell.priceText.text = Singleton<cUtils>.Instance.GetUICurrency(unlockCost);
        cell.selectButton.gameObject.SetActive(false);
        cell.unlockButton.interactable = canUnlock;

        cell.unlockButton.onClick.AddListener(delegate
        {
            Singleton<cMap>.Instance.UnlockCropClicked(regionInfo);
        });
    }

    public void AddUnlockTutorialArrow(RegionID regionID)
    {
        Transform cell = viewRefs.transform.Find(regionID.ToString());
        if (cell != null)
        {
            cUtils.AddTutorialArrow(cell.GetComponent<rMapCrop>().unlockButton.transform);
        }
    }

    /// <summary>
    /// Each cell is named after its crop, e.g. "Map/Tomatto/unlockButton".
    /// </summary>
    private rMapCrop GetCellObject(mRegionUnlockInfo regionInfo)
    {
        GameObject cellObject = GameObject.Instantiate(viewRefs.cropCellPrefab);
        cellObject.name = regionInfo.RegionID.ToString();
        cellObject.SetActive(true);
        cellObject.transform.SetParent(viewRefs.transform, false);

        rMapCrop cell = cellObject.GetComponent<rMapCrop>();
        cell.nameText.text = regionInfo.RegionName;
        return cell;
    }
}
