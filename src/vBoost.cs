using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The spin wheel ("Boost"): eight prize slots in cBoost's order, the spin button (free the first
/// time, then an ad once the cooldown is over), the time to the next spin and the last result.
/// </summary>
public class vBoost
{
    // Game seconds the wheel turns before it stops on the prize.
    private const float kSpinTime = 3f;

    public rBoost boostRefference;

    private GameObject tutorialArrow;
    private Sequence spinSequence;
    private bool isAdsButtonReady;
    private bool isSpinning;

    public void Open()
    {
        GameObject viewObject = Singleton<cViewStack>.Instance.CreateView("Boost", GameState.GamePlay, Singleton<cBoost>.Instance.CloseButtonClicked, ViewScreenType.Dialog, Layer.Top, false);
        boostRefference = viewObject.GetComponent<rBoost>();
        boostRefference.spinButton.onClick.AddListener(Singleton<cBoost>.Instance.AdButtonClicked);
        boostRefference.closeButton.onClick.AddListener(Singleton<cBoost>.Instance.CloseButtonClicked);
        boostRefference.spinButtonText.text = "Watch Ad to Spin";
        boostRefference.resultText.text = string.Empty;
        SetPrizes();
        cUtils.OnEverySecond += UpdateNextSpinTime;
    }

    public void Close()
    {
        cUtils.OnEverySecond -= UpdateNextSpinTime;
        if (spinSequence != null)
        {
            spinSequence.Kill();
            spinSequence = null;
        }
        if (boostRefference != null)
        {
            UnityEngine.Object.Destroy(boostRefference.gameObject);
            boostRefference = null;
        }
    }

    /// <summary>
    /// Cash slots show what they would pay now: factor times idle cash, idle cash at least 25.
    /// </summary>
    private void SetPrizes()
    {
        cBoost boost = Singleton<cBoost>.Instance;
        double idleCash = Math.Max(Singleton<cPlayer>.Instance.GetIdleCash(), 25);
        for (int i = 0; i < boostRefference.spinWheel.prizeIcons.Length; i++)
        {
            float factor = boost.boostFactors[i];
            Image prizeIcon = boostRefference.spinWheel.prizeIcons[i];
            Text prizeText = boostRefference.spinWheel.prizeTexts[i];
            switch (boost.boostTypes[i])
            {
                case RewardType.Cash:
                    prizeIcon.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
                    prizeText.text = Singleton<cUtils>.Instance.GetUICurrency(factor * idleCash) + " coins";
                    break;
                case RewardType.SuperCash:
                    prizeIcon.sprite = Singleton<cUtils>.Instance.GetSuperCashSprite();
                    prizeText.text = factor + " gems";
                    break;
                case RewardType.Multiplier:
                    prizeIcon.sprite = Resources.Load<Sprite>("SpinWheelMultiplier");
                    prizeText.text = "x" + factor + " for 5m";
                    break;
            }
        }
    }

    public void ManageAdsButtonState(bool isReady)
    {
        isAdsButtonReady = isReady;
        boostRefference.spinButton.interactable = isReady;
        UpdateNextSpinTime();
    }

    /// <summary>
    /// Counts down to the next spin and turns the button on when it is due.
    /// </summary>
    private void UpdateNextSpinTime()
    {
        int remainingTime = Singleton<cMasterPrefs>.Instance.GetSpinWheelTime() - Singleton<cUtils>.Instance.GetSystemTimeNow();
        if (remainingTime > 0)
        {
            boostRefference.nextSpinText.text = "Next spin in " + Singleton<cUtils>.Instance.GetShortUITimeFormat(remainingTime);
        }
        else
        {
            boostRefference.nextSpinText.text = "Spin ready!";
            if (!isAdsButtonReady && !isSpinning)
            {
                ManageAdsButtonState(true);
            }
        }
    }

    public void ShowTutorial()
    {
        boostRefference.spinButtonText.text = "Free Spin!";
        if (tutorialArrow == null)
        {
            tutorialArrow = cUtils.AddTutorialArrow(boostRefference.spinButton.transform);
        }
    }

    public void RemoveTutorialArrow()
    {
        boostRefference.spinButtonText.text = "Watch Ad to Spin";
        if (tutorialArrow != null)
        {
            UnityEngine.Object.Destroy(tutorialArrow);
            tutorialArrow = null;
        }
    }

    /// <summary>
    /// Turns the wheel and stops on the first slot holding this prize, then reports that slot.
    /// </summary>
    public void SpinWheel(float factor, RewardType rewardType, Action<int> onComplete)
    {
        int slot = GetSlotIndex(factor, rewardType);
        isSpinning = true;
        isAdsButtonReady = false;
        boostRefference.spinButton.interactable = false;
        boostRefference.resultText.text = "Spinning...";

        spinSequence = DOTween.Sequence();
        spinSequence.AppendInterval(kSpinTime);
        spinSequence.AppendCallback(() =>
        {
            spinSequence = null;
            isSpinning = false;
            boostRefference.resultText.text = "You won " + boostRefference.spinWheel.prizeTexts[slot].text + "!";
            onComplete(slot);
        });
        spinSequence.Play();
    }

    private int GetSlotIndex(float factor, RewardType rewardType)
    {
        cBoost boost = Singleton<cBoost>.Instance;
        for (int i = 0; i < boost.boostTypes.Length; i++)
        {
            if (boost.boostTypes[i] == rewardType && Mathf.Approximately(boost.boostFactors[i], factor))
            {
                return i;
            }
        }
        return 0;
    }
}

/// <summary>
/// The spin wheel prefab's references.
/// </summary>
public class rBoost : MonoBehaviour
{
    public rSpinWheel spinWheel;
    public Button spinButton;
    public Text spinButtonText;
    public Text nextSpinText;
    public Text resultText;
    public Button closeButton;
}

/// <summary>
/// Slot i shows cBoost's prize i.
/// </summary>
public class rSpinWheel : MonoBehaviour
{
    public Image[] prizeIcons = new Image[8];
    public Text[] prizeTexts = new Text[8];
}
