using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Missions (cEconomyReader.MissionsList) run one at a time in order. The current one's progress
/// is saved through cMasterPrefs under its ID; a completed mission is claimed from the HUD's
/// mission bar for its reward, and the next one begins.
/// </summary>
public class cMissions : Singleton<cMissions>
{
    private mPlayerMission _mission;
    private mMission _info;
    private rMissionBar _bar;

    /// <summary>
    /// Loads the saved mission and shows it on the bar. Events that come before this are ignored.
    /// </summary>
    public void Open(rMissionBar bar)
    {
        _bar = bar;
        _bar.claimButton.onClick.AddListener(ClaimButtonClicked);
        StartMission(Singleton<cMasterPrefs>.Instance.CurrentMissionID);
    }

    private void StartMission(int id)
    {
        _mission = Singleton<cMasterPrefs>.Instance.LoadMissionState(id);
        List<mMission> missions = Singleton<cEconomyReader>.Instance.MissionsList;
        _info = id < missions.Count ? missions[id] : null;
        if (_info != null && !_mission.Completed)
        {
            SetProgress(_info.Category, GetGameValue(_info), _info.SecondaryValue);
        }
        UpdateBar();
    }

    /// <summary>
    /// What the game already holds for a mission that measures a state (farms, levels, idle
    /// cash, crops), so a mission that starts already met completes at once. Counted missions
    /// start at 0.
    /// </summary>
    private double GetGameValue(mMission info)
    {
        cPlayer player = Singleton<cPlayer>.Instance;
        switch (info.Category)
        {
            case MissionCategory.AddFarm:
                return player.GetPlayerFarms().Count;
            case MissionCategory.UpgradeFarm:
                foreach (mPlayerFarm farm in player.GetPlayerFarms())
                {
                    if (farm.FarmNumber == info.SecondaryValue)
                    {
                        return farm.Level;
                    }
                }
                return 0;
            case MissionCategory.CollectionLevel:
                return player.GetTractorLevel();
            case MissionCategory.ShippingLevel:
                return player.GetMiniVanLevel();
            case MissionCategory.IdleCash:
                return player.GetIdleCash();
            case MissionCategory.UnlockCrop:
                return player.CheckRegionUnlocked(ContinentID.Crops, (RegionID)info.SecondaryValue) ? 1 : 0;
            default:
                return 0;
        }
    }

    /// <summary>
    /// True while the current mission is of this category and not yet completed.
    /// </summary>
    public bool IsCurrentCategory(MissionCategory category)
    {
        return _info != null && _mission != null && !_mission.Completed && _info.Category == category;
    }

    /// <summary>
    /// For states: progress becomes the larger of what it was and value.
    /// </summary>
    public void SetProgress(MissionCategory category, double value, int secondary)
    {
        if (!IsCurrentCategory(category) || _info.SecondaryValue != secondary)
        {
            return;
        }
        if (value > _mission.CurrentPrimaryValue)
        {
            _mission.CurrentPrimaryValue = value;
        }
        SaveProgress();
    }

    /// <summary>
    /// For counts (bird taps, manager boosts): progress grows by count.
    /// </summary>
    public void AddProgress(MissionCategory category, double count)
    {
        if (!IsCurrentCategory(category))
        {
            return;
        }
        _mission.CurrentPrimaryValue += count;
        SaveProgress();
    }

    private void SaveProgress()
    {
        if (_mission.CurrentPrimaryValue >= _info.PrimaryValue)
        {
            _mission.CurrentPrimaryValue = _info.PrimaryValue;
            _mission.Completed = true;
        }
        Singleton<cMasterPrefs>.Instance.SaveMissionState(_mission);
        UpdateBar();
    }

    /// <summary>
    /// Pays the gems once and moves on to the next mission.
    /// </summary>
    public void ClaimButtonClicked()
    {
        if (_info == null || !_mission.Completed || _mission.Claimed)
        {
            return;
        }
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        _mission.Claimed = true;
        Singleton<cMasterPrefs>.Instance.SaveMissionState(_mission);
        Singleton<cHUD>.Instance.AnimateReward(_info.RewardAmount, _info.RewardType);

        Singleton<cMasterPrefs>.Instance.CurrentMissionID = _mission.ID + 1;
        StartMission(Singleton<cMasterPrefs>.Instance.CurrentMissionID);
    }

    private void UpdateBar()
    {
        if (_info == null)
        {
            _bar.descriptionText.text = "All missions complete!";
            _bar.progressText.text = string.Empty;
            _bar.rewardText.text = string.Empty;
            _bar.progressBar.Value = 1;
            _bar.progressBar.MaxValue = 1;
            _bar.claimButton.gameObject.SetActive(false);
            return;
        }
        _bar.missionIcon.sprite = Singleton<cUtils>.Instance.GetMissionIconSprite(_info.Category);
        // The description holds {0} for the value to reach and {1} for the farm or crop.
        string description = Singleton<cLanguage>.Instance.GetText(kLanguage.kMissionDescription, _mission.ID);
        _bar.descriptionText.text = string.Format(description, GetProgressString(_info.PrimaryValue), _info.SecondaryValue);
        _bar.progressText.text = GetProgressString(_mission.CurrentPrimaryValue) + "/" + GetProgressString(_info.PrimaryValue);
        _bar.rewardText.text = "Reward: " + Singleton<cUtils>.Instance.GetUICurrency(_info.RewardAmount) + (_info.RewardType == RewardType.SuperCash ? " gems" : " coins");
        _bar.progressBar.Value = (float)_mission.CurrentPrimaryValue;
        _bar.progressBar.MaxValue = (float)_info.PrimaryValue;
        _bar.claimButton.gameObject.SetActive(true);
        _bar.claimButton.interactable = _mission.Completed && !_mission.Claimed;
    }

    private string GetProgressString(double value)
    {
        if (_info.Category == MissionCategory.IdleCash)
        {
            return Singleton<cUtils>.Instance.GetUICurrency(value) + "/s";
        }
        return value.ToString("0");
    }
}

/// <summary>
/// The HUD's mission bar.
/// </summary>
public class rMissionBar : MonoBehaviour
{
    public Image missionIcon;
    public Text descriptionText;
    public Text progressText;
    public ProgressBar progressBar;
    public Text rewardText;
    public Button claimButton;
}
