/*
 * Runs one van's repeating trip on a UI canvas: it walks out to EndPosition, loads harvest in a
 * coroutine, walks back to StartPosition, shows an unload bar, then hands the amount to cGameplay.
 * Control passes from PlayForwardAnimation to StartLoading, LoadHarvest, PlayReturnAnimation and
 * UnloadHarvest, which starts the next trip if a manager is set and otherwise idles. _speedScale
 * is shared by the step timings, animator.speed and currentSequence.timeScale, and SetWorkScale
 * can change it during a trip. isAnimating is set when a trip starts and cleared only in
 * UnloadHarvest, so a second PlayForwardAnimation call is ignored until the trip ends.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MiniVan : MonoBehaviour
{
    /// <summary>
    /// Harvest carried on the current trip. It builds up in LoadHarvest and is reset to 0 after
    /// unloading.
    /// </summary>
    private double _miniVanLoadAmount = 0;
    /// <summary>
    /// Supplies the per-type walking speed, loading speed and capacity. It must be set before any
    /// trip starts, because every timing divides by its values.
    /// </summary>
    private mMiniVan _miniVanObject;
    private bool _hasManager;

    // In px
    private float StartPosition = 0;
    private float EndPosition = -205;
    private float _walkingSpeed = 1;
    private float _loadingSpeed = 1;
    /// <summary>
    /// Multiplier on capacity. For example, LoadPerTransporter 100 times 1.5 gives a cap of 150.
    /// </summary>
    private float _loadExtension = 1;
    private float _speedScale = 1;

    public bool isAnimating;
    public Button miniVanButton;
    public Image fillbarImage;
    public GameObject fillbar;

    public Text amountCollected;
    public Image coinImg;
    public GameObject amountObject;

    public Image sackFillImage;
    public Sprite[] sackFillSprites;
    private int sackFillIndex;

    public Animator animator;

    public ParticleSystem m_2xSpeedTrailParticle;

    public void Awake()
    {
        coinImg.sprite = cUtils.Instance.GetCoinSprite();
        amountObject.SetActive(false);
        ManageMinivanFillbar(false);
        // The van only forwards the click; cGameplay decides what happens next.
        miniVanButton.onClick.AddListener(MinivanClicked);
    }

    public double MiniVanLoadAmount
    {
        get
        {
            return _miniVanLoadAmount;
        }
        set
        {
            _miniVanLoadAmount = value;
        }
    }

    public mMiniVan MiniVanObject
    {
        set
        {
            _miniVanObject = value;
        }
    }

    public bool HasManager
    {
        set
        {
            _hasManager = value;
        }
    }

    public float WalkingSpeed
    {
        get
        {
            return _walkingSpeed;
        }
        set
        {
            _walkingSpeed = value;
        }
    }

    public float LoadingSpeed
    {
        get
        {
            return _loadingSpeed;
        }
        set
        {
            _loadingSpeed = value;
        }
    }

    public float LoadExtension
    {
        get
        {
            return _loadExtension;
        }
        set
        {
            _loadExtension = value;
        }
    }

    public IEnumerator LoadHarvest()
    {
        // The wait for each load step is computed once on entry, so a SetWorkScale call during
        // loading only changes later loads. For example, _loadingSpeed 2 with _speedScale 1 gives
        // 0.5 s per step.
        float loadingTime = 1 / _loadingSpeed;
        loadingTime /= _speedScale;

        double totalCapacity = _miniVanObject.LoadPerTransporter * _loadExtension;

        // Loading stops when cGameplay has nothing left to give or the cap is reached. The last
        // step can overshoot the cap.
        while (cGameplay.Instance.CanCollectHarvest() && _miniVanLoadAmount < totalCapacity)
        {
            // Each pass resets the sack sprite to index 0, so within this loop FillFullSacks only
            // ever advances it to index 1.
            FillFirstSack();

            yield return new WaitForSeconds(loadingTime);

            _miniVanLoadAmount += cGameplay.Instance.GetCollectedHarvest(_miniVanObject.LoadingSpeed);

            float percentage = (float)(_miniVanLoadAmount / totalCapacity);

            // For example, 65 out of a cap of 100 is 0.65, which is past 0.6 and shows the fuller
            // sack sprite.
            if (percentage > 0.6f)
            {
                FillFullSacks();
            }
        }

        // The amount label is shown only when something was loaded, so an empty van walks back
        // with no label.
        if (_miniVanLoadAmount > 0)
        {
            amountCollected.text = cUtils.Instance.GetUICurrency(_miniVanLoadAmount);
            amountObject.SetActive(true);
        }

        sackFillImage.gameObject.SetActive(false);
        PlayReturnAnimation();
    }

    private void FillFirstSack()
    {
        sackFillIndex = 0;

        sackFillImage.gameObject.SetActive(true);
        sackFillImage.sprite = sackFillSprites[sackFillIndex];
    }

    private void FillFullSacks()
    {
        sackFillIndex++;
        sackFillIndex = Mathf.Clamp(sackFillIndex, 0, sackFillSprites.Length - 1);
        sackFillImage.sprite = sackFillSprites[sackFillIndex];
    }

    private Sequence currentSequence;
    public void PlayReturnAnimation()
    {
        // Unloading time grows with the load. For example, 50 loaded at LoadingSpeed 10 with
        // _loadingSpeed 1 takes 5 s, or 2.5 s at _speedScale 2.
        float unloadingTime = (float)(_miniVanLoadAmount / _miniVanObject.LoadingSpeed) / _loadingSpeed;
        unloadingTime /= _speedScale;
        // For example, a walking speed of 2 on both sides gives 10 / 2 / 2 = 2.5 s. This time is
        // not divided by _speedScale, because the sequence timeScale already applies it.
        float walkingTime = (10 / _miniVanObject.WalkingSpeed);
        walkingTime /= _walkingSpeed;

        currentSequence = DOTween.Sequence()
        .AppendCallback(() =>
        {
            // Zero-duration tweens flip the van to face back. The label holder's x scale changes
            // sign together with the van's.
            amountCollected.transform.parent.DOScaleX(0.3f, 0f);
            transform.DOScaleX(-1f, 0f);

            // Start Full/Empty walking animation
            if (_miniVanLoadAmount > 0)
            {
                animator.Play("WalkCycleFilled");
            }
            else
            {
                animator.Play("WalkCycleEmpty");
            }

            animator.speed = _walkingSpeed * _speedScale;
        })
        .Append(transform.DOLocalMoveX(StartPosition, walkingTime).SetEase(Ease.Linear))
        .AppendCallback(() =>
        {
            // Starts the fill bar and the unload wait at the same moment, so both run for
            // unloadingTime.
            OnReturnAnimationComplete(unloadingTime);
        })
        .AppendCallback(() =>
        {
            StartCoroutine(UnloadHarvest(unloadingTime));
        })
        .Play();

        currentSequence.timeScale = _speedScale;
    }

    private void OnReturnAnimationComplete(float unloadingTime)
    {
        animator.speed = 1;
        animator.Play("MiniVanIdle");

        if (unloadingTime > 0f)
        {
            ManageMinivanFillbar(true);
            FillMinivanFillbar(unloadingTime);
        }
    }

    private CoinFloatAnimation coinFloatView;
    public IEnumerator UnloadHarvest(float unloadingTime)
    {
        yield return new WaitForSeconds(unloadingTime);

        if (_miniVanLoadAmount > 0)
        {
            // The amount is floored before it is shown in the coin float and before it is
            // reported, so fractional harvest from loading steps is dropped.
            _miniVanLoadAmount = Math.Floor(_miniVanLoadAmount);

            // The coin float view is made from Resources once and then reused. It is parented to
            // the van's parent, so the van's flipped scale does not affect it.
            if(coinFloatView == null)
            {
                coinFloatView = Instantiate(Resources.Load<CoinFloatAnimation>("CoinFloatAnimation"));
                coinFloatView.transform.SetParent(transform.parent, false);
            }

            coinFloatView.SetData(_miniVanLoadAmount, cGameplay.Instance.BoostMultiplier);
            coinFloatView.PlayAnimation();
        }

        // The amount is reported even when it is 0.
        cGameplay.Instance.HarvestCollectedByMiniVan(_miniVanLoadAmount);

        _miniVanLoadAmount = 0;
        amountCollected.transform.parent.DOScaleX(-0.3f, 0f);
        transform.DOScaleX(1f, 0f);
        amountCollected.text = string.Empty;
        ManageMinivanFillbar(false);
        amountObject.SetActive(false);
        // Cleared before the branch below, because PlayForwardAnimation returns early while
        // isAnimating is true.
        isAnimating = false;

        if (_hasManager)
        {
            PlayForwardAnimation();
        }
        else if (!cMasterPrefs.Instance.IsTutorialComplete)
        {
            PlayIdleAnimationState();
        }
        else
        {
            PlayIdleAnimation();
        }
    }

    public void PlayForwardAnimation(float index = 0)
    {
        if (isAnimating)
        {
            return;
        }

        isAnimating = true;

        // Each new trip starts at normal speed and drops the 2x trail. A later SetWorkScale can
        // raise the speed again.
        _speedScale = 1;
        Remove2xEffect();
        animator.speed = _speedScale;

        float walkingTime = 10 / _miniVanObject.WalkingSpeed;
        amountObject.SetActive(false);
        ManageMinivanFillbar(false);

        walkingTime /= _walkingSpeed;

        // Staggers vans by index. Index 0 waits 0.25 s and index 3 waits 0.1 s.
        float startDelay = (5 - index) * 0.05f;
        currentSequence = DOTween.Sequence()
        .AppendInterval(startDelay)
        .AppendCallback(() =>
        {
            transform.DOScaleX(1f, 0f);
            // Stops the waving loop and restores the normal rect before the walk animation plays.
            ResetIdleState();
            animator.Play("WalkCycleEmpty");
            animator.speed = _walkingSpeed * _speedScale;
        })
        .Append(transform.DOLocalMoveX(EndPosition, walkingTime).SetEase(Ease.Linear))
        .AppendCallback(StartLoading)
        .Play();

        currentSequence.timeScale = _speedScale;
    }

    private void StartLoading()
    {
        animator.speed = _speedScale;
        animator.Play("MiniVanIdle");
        StartCoroutine(LoadHarvest());
    }

    public void SetPositionOffset(float index)
    {
        Vector2 extraOffset = GetOffset(index);

        // Both walk endpoints shift by the same x, so a van keeps its own lane for the whole trip.
        StartPosition += extraOffset.x;
        EndPosition += extraOffset.x;

        // As the first sibling, the van is drawn before its siblings, so later vans render on top.
        transform.SetAsFirstSibling();
        transform.GetComponent<RectTransform>().anchoredPosition = extraOffset;
    }

    /// <summary>
    /// Vans are alternating positions:
    /// index 1: -10, 4
    /// index 2: 10, 8
    /// index 3: -10, 12 etc
    /// 
    /// Returns zero for index <= 0
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private Vector2 GetOffset(float index)
    {
        if (index <= 0)
            return Vector2.zero;

        Vector2 offset = Vector2.zero;

        Vector2 defOffset = new Vector2(10, 4);
        // Odd indexes give -1 and even indexes give +1, which makes the x offset alternate while y
        // grows with the index.
        float sign = Mathf.Pow(-1, index);

        offset.x = defOffset.x * sign;
        offset.y = defOffset.y * index;

        return offset;
    }

    private void ManageMinivanFillbar(bool isActive)
    {
        fillbar.SetActive(isActive);
    }

    private void FillMinivanFillbar(float unloadingTime)
    {
        fillbarImage.fillAmount = 0;
        // The bar goes from empty to full over the same time UnloadHarvest waits.
        fillbarImage.DOFillAmount(1, unloadingTime);
    }

    public void PlayIdleAnimation(int offset = 0)
    {
        // The handle is kept so ResetIdleState can stop this loop when a trip starts.
        idleCoroutine = StartCoroutine(PlayIdleAnimations(offset));
    }
    Coroutine idleCoroutine;

    /// <summary>
    /// Called when transporter starts walking out, change state back from waving hat etc
    /// </summary>
    private void ResetIdleState()
    {
        if (idleCoroutine != null)
        {
            StopCoroutine(idleCoroutine);
            idleCoroutine = null;
        }

        animatorRectTransform.localScale = Vector3.one;
        animatorRectTransform.anchoredPosition = new Vector2(0, 0);
        animatorRectTransform.sizeDelta = new Vector2(140f, 106f);
    }

    public RectTransform animatorRectTransform;
    private IEnumerator PlayIdleAnimations(float timeOffset)
    {
        yield return new WaitForSeconds(timeOffset);

        // Each cycle holds idle for 4.5 s, then waves for 2 s in an enlarged rect. The loop ends
        // once a manager is set or a trip starts.
        while (!_hasManager && !isAnimating)
        {
            PlayIdleAnimationState();
            yield return new WaitForSeconds(4.5f);
            animator.Play("MiniVanWavingHat");
            animatorRectTransform.sizeDelta = new Vector2(159f, 128f);
            animatorRectTransform.anchoredPosition = new Vector2(16, 16);
            animatorRectTransform.localScale = Vector3.one * 1.15f;

            yield return new WaitForSeconds(2f);
        }
    }

    private void PlayIdleAnimationState()
    {
        animatorRectTransform.anchoredPosition = new Vector2(0, 0);
        animatorRectTransform.localScale = Vector3.one;
        animatorRectTransform.sizeDelta = new Vector2(140f, 106f);
        animator.Play("MiniVanIdle");
    }

    public void SetWorkScale(float scale)
    {
        // An unchanged scale is ignored, so repeated calls leave the running sequence alone.
        if (Mathf.Approximately(_speedScale, scale))
            return;

        // Changing timeScale speeds up a walk that is already running. Waits already begun in
        // coroutines keep their length.
        if (currentSequence != null)
            currentSequence.timeScale = scale;

        animator.speed = scale;
        _speedScale = scale;
    }

    private void MinivanClicked()
    {
        cGameplay.Instance.MiniVanButtonClicked();
    }

    public void Apply2xEffect()
    {
        // The guard means the punch animation plays only when the trail first starts, not on every
        // call while it is active.
        if (!m_2xSpeedTrailParticle.isPlaying)
        {
            m_2xSpeedTrailParticle.Play();
            cAnimation.Instance.PlayPunchAnimation(animatorRectTransform, 0.15f, 0.3f);
        }
    }

    private void Remove2xEffect()
    {
        m_2xSpeedTrailParticle.Stop();
        m_2xSpeedTrailParticle.Clear();
    }
}
