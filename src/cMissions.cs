using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Missions run one at a time in table order. The current one's progress is saved through
/// cMasterPrefs under its ID; a completed mission is claimed from the HUD's mission bar for its
/// gems, and the next one begins.
/// </summary>
public class cMissions : Singleton<cMissions>
{
    /// <summary>
    /// One row of the mission table. Secondary narrows the mission: the farm number for
    /// UpgradeFarm, the region for UnlockCrop; -1 otherwise.
    /// </summary>
    public class MissionInfo
    {
        public MissionCategory Category;
        public double Target;
        public int Secondary;
        public int Reward;

        public MissionInfo(MissionCategory category, double target, int secondary, int reward)
        {
            Category = category;
            Target = target;
            Secondary = secondary;
            Reward = reward;
        }
    }

    /// <summary>
    /// Index = mission ID; descriptions are the LanguageFile keys MissionDescription&lt;ID&gt;.
    /// </summary>
    private static readonly List<MissionInfo> kMissions = new List<MissionInfo>
    {
        new MissionInfo(MissionCategory.UpgradeFarm, 10, 1, 5),
        new MissionInfo(MissionCategory.AddFarm, 2, -1, 5),
        new MissionInfo(MissionCategory.CollectionLevel, 5, -1, 5),
        new MissionInfo(MissionCategory.ShippingLevel, 5, -1, 5),
        new MissionInfo(MissionCategory.AddFarm, 3, -1, 10),
        new MissionInfo(MissionCategory.BirdTap, 1, -1, 10),
        new MissionInfo(MissionCategory.UpgradeFarm, 10, 2, 10),
        new MissionInfo(MissionCategory.ApplyManagerBoosts, 1, -1, 10),
        new MissionInfo(MissionCategory.IdleCash, 5, -1, 15),
        new MissionInfo(MissionCategory.AddFarm, 5, -1, 15),
        new MissionInfo(MissionCategory.UnlockCrop, 1, (int)RegionID.Tomatto, 25),
    };

    private mPlayerMission _mission;
    private MissionInfo _info;
    private rMissionBar _bar;

    public mPlayerMission CurrentMission
    {
        get { return _mission; }
    }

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
        _info = id < kMissions.Count ? kMissions[id] : null;
        if (_info != null && !_mission.Completed)
        {
            SetProgress(_info.Category, GetGameValue(_info), _info.Secondary);
        }
        UpdateBar();
    }

    /// <summary>
    /// What the game already holds for a mission that measures a state (farms, levels, idle
    /// cash, crops), so a mission that starts already met completes at once. Counted missions
    /// start at 0.
    /// </summary>
    private double GetGameValue(MissionInfo info)
    {
        cPlayer player = Singleton<cPlayer>.Instance;
        switch (info.Category)
        {
            case MissionCategory.AddFarm:
                return player.GetPlayerFarms().Count;
            case MissionCategory.UpgradeFarm:
                foreach (mPlayerFarm farm in player.GetPlayerFarms())
                {
                    if (farm.FarmNumber == info.Secondary)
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
                return player.CheckRegionUnlocked(ContinentID.Crops, (RegionID)info.Secondary) ? 1 : 0;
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
        if (!IsCurrentCategory(category) || _info.Secondary != secondary)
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
        if (_mission.CurrentPrimaryValue >= _info.Target)
        {
            _mission.CurrentPrimaryValue = _info.Target;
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
        Singleton<cHUD>.Instance.AnimateReward(_info.Reward, RewardType.SuperCash);

        Singleton<cMasterPrefs>.Instance.CurrentMissionID = _mission.ID + 1;
        StartMission(Singleton<cMasterPrefs>.Instance.CurrentMissionID);
    }

    private void UpdateBar()
    {
        if (_bar == null)
        {
            return;
        }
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
        _bar.descriptionText.text = Singleton<cLanguage>.Instance.GetText(kLanguage.kMissionDescription, _mission.ID);
        _bar.progressText.text = GetProgressString(_mission.CurrentPrimaryValue) + "/" + GetProgressString(_info.Target);
        _bar.rewardText.text = "Reward: " + _info.Reward + " gems";
        _bar.progressBar.Value = (float)_mission.CurrentPrimaryValue;
        _bar.progressBar.MaxValue = (float)_info.Target;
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
