using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay screen: the scrolling world with the farm column, the tractor that collects the
/// carts into the stockpile, the vans that deliver it, and their upgrade and manager buttons.
/// </summary>
public class vGameplay
{
    #region Fields
    private const float kTractorClickAreaWidth = 150f;
    private const float kTractorClickAreaBaseHeight = 220f;
    private const float kFarmPatchHeight = 250f;
    private const float kShakeTime = 0.3f;
    private const int kShakeIntensity = 10;
    private const int kShakeSteps = 4;
    private const float kCoinFloatTime = 1.5f;
    private const float kCoinFloatHeight = 150f;

    public rGameplay gameplayReferences;

    private float tractorStartY;
    private Sequence tractorSequence;
    private GameObject tractorTutorialArrow;
    private Sequence shakeSequence;
    private Vector3 worldPosition;
    private int miniVanCount;
    #endregion

    #region Public Methods
    public void Open()
    {
        GameObject viewObject = Singleton<cViewStack>.Instance.CreateView("Gameplay", GameState.GamePlay, null, ViewScreenType.FullScreen, Layer.Bottom, true);
        gameplayReferences = viewObject.GetComponent<rGameplay>();
        rGameplay refs = gameplayReferences;
        refs.ArrangeLayout();
        // Starts at the top of the farm column, before the arrows follow the scrolling.
        ScrollGameplay(0);

        refs.tractor.GetComponent<Button>().onClick.AddListener(TractorClicked);
        refs.miniVanButtonExtension.onClick.AddListener(Singleton<cGameplay>.Instance.MiniVanButtonClicked);
        refs.tractorUpgradeButton.onClick.AddListener(TractorUpgradeClicked);
        refs.miniVanUpgradeButton.onClick.AddListener(MiniVanUpgradeClicked);
        refs.tractorManagerButton.onClick.AddListener(TractorManagerClicked);
        refs.miniVanManagerButton.onClick.AddListener(MiniVanManagerClicked);
        refs.scrollRect.onValueChanged.AddListener(Singleton<cGameplay>.Instance.OnGameplayScroll);

        tractorStartY = refs.tractor.localPosition.y;
        refs.tractor.gameObject.SetActive(false);
        refs.miniVanButtonExtension.gameObject.SetActive(false);
        refs.tractorUpgradeButton.gameObject.SetActive(false);
        refs.miniVanUpgradeButton.gameObject.SetActive(false);
        refs.tractorManagerButton.gameObject.SetActive(false);
        refs.miniVanManagerButton.gameObject.SetActive(false);
        refs.SetTractorManagerImage(ManagerRank.Junior, true);
        refs.SetMiniVanManagerImage(ManagerRank.Junior, true);
        DisableAllBoostElements(ManagerType.Tractor);
        DisableAllBoostElements(ManagerType.MiniVan);
        ManageTractorFillbar(false);
        UpdateTractorCollectedAmount(0);
        UpdateTractorHarvest(0);
        miniVanCount = 0;

        // The vans' coin float prefab: it rises for 1.5 s before it goes.
        CoinFloatAnimation coinFloatPrefab = Resources.Load<CoinFloatAnimation>("CoinFloatAnimation");
        coinFloatPrefab.animationTime = kCoinFloatTime;
        coinFloatPrefab.endYPosition = kCoinFloatHeight;
    }

    public void Close()
    {
        if (tractorSequence != null)
        {
            tractorSequence.Kill();
            tractorSequence = null;
        }
        if (shakeSequence != null)
        {
            shakeSequence.Kill();
            shakeSequence = null;
        }
        if (gameplayReferences != null)
        {
            Object.Destroy(gameplayReferences.gameObject);
        }
    }

    public Transform GetFarmPatchParent()
    {
        return gameplayReferences.farmPatchParent;
    }
    #endregion

    #region Tractor
    /// <summary>
    /// Shows the tractor (named "Tractor"), idle at its start.
    /// </summary>
    public void AddTractor()
    {
        gameplayReferences.tractor.gameObject.SetActive(true);
        ResetTractorIdleState();
    }

    /// <summary>
    /// The tractor's hint: an arrow over it and, in the tutorial, step 4.
    /// </summary>
    public void AddTractorTutorialArrow()
    {
        if (tractorTutorialArrow == null)
        {
            tractorTutorialArrow = cUtils.AddTutorialArrow(gameplayReferences.tractor, 100);
        }
        ContinentID savedContinentId = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
        RegionID savedRegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
        // for central america, idx 0
        if (savedContinentId == ContinentID.NorthAmerica && savedRegionID == RegionID.CentralAmerica && Singleton<cPlayer>.Instance.GetRegionPrestigeIndex(savedContinentId, savedRegionID) == 0)
        {
            Singleton<cHUD>.Instance.ShowTutorialStep(4, false, false, null);
        }
    }

    /// <summary>
    /// The tractor's tap area runs down the whole farm column.
    /// </summary>
    public void AdjustTractorClickArea(int farmCount)
    {
        gameplayReferences.tractorClickArea.sizeDelta = new Vector2(kTractorClickAreaWidth, kTractorClickAreaBaseHeight + farmCount * kFarmPatchHeight);
    }

    /// <summary>
    /// One leg of the run. Going out, the tractor drives distance (negative is down the column)
    /// in time and reports TractorAnimationStepComplete at the farm. Returning, it drives back to
    /// its start, unloads for loadingTime and reports TractorAnimationCycleComplete. The whole leg
    /// runs at workScale.
    /// </summary>
    public void PlayTractorAnimation(float distance, float time, float loadingTime, bool isReturning, float workScale)
    {
        rGameplay refs = gameplayReferences;
        refs.tractorAnimator.Play("TractorMove");
        refs.tractorDustParticle.Play();
        if (!isReturning)
        {
            float targetY = refs.tractor.localPosition.y + distance;
            tractorSequence = DOTween.Sequence()
                .Append(refs.tractor.DOLocalMoveY(targetY, time).SetEase(Ease.Linear))
                .AppendCallback(() =>
                {
                    refs.tractorAnimator.Play("TractorIdle");
                    Singleton<cGameplay>.Instance.TractorAnimationStepComplete();
                });
        }
        else
        {
            tractorSequence = DOTween.Sequence()
                .Append(refs.tractor.DOLocalMoveY(tractorStartY, time).SetEase(Ease.Linear))
                .AppendCallback(() =>
                {
                    refs.tractorAnimator.Play("TractorIdle");
                    if (loadingTime > 0)
                    {
                        ManageTractorFillbar(true);
                        FillTractorFillbar(loadingTime);
                    }
                })
                .AppendInterval(loadingTime)
                .AppendCallback(Singleton<cGameplay>.Instance.TractorAnimationCycleComplete);
        }
        tractorSequence.timeScale = workScale;
        tractorSequence.Play();
    }

    /// <summary>
    /// Above 1 the run speeds up and shows the speed trail; 1 is normal speed.
    /// </summary>
    public void SetTractorWorkScale(float scale)
    {
        if (tractorSequence != null)
        {
            tractorSequence.timeScale = scale;
        }
        gameplayReferences.tractorAnimator.speed = scale;
        if (scale > 1f)
        {
            if (!gameplayReferences.tractor2xTrailParticle.isPlaying)
            {
                gameplayReferences.tractor2xTrailParticle.Play();
            }
        }
        else
        {
            gameplayReferences.tractor2xTrailParticle.Stop();
        }
    }

    public void PlayTractorIdleAnimation()
    {
        gameplayReferences.tractorAnimator.speed = 1f;
        gameplayReferences.tractorAnimator.Play("TractorWaving");
    }

    public void ResetTractorIdleState()
    {
        gameplayReferences.tractorAnimator.speed = 1f;
        gameplayReferences.tractorAnimator.Play("TractorIdle");
    }

    /// <summary>
    /// At the tutorial's end an idle tractor starts waving.
    /// </summary>
    public void ResetTractorWavingAnimations()
    {
        if (gameplayReferences.tractor.gameObject.activeSelf && !Singleton<cGameplay>.Instance.isTractorAnimating)
        {
            PlayTractorIdleAnimation();
        }
    }

    public void StopTractorDustParticles()
    {
        gameplayReferences.tractorDustParticle.Stop();
    }

    public void ManageTractorFillbar(bool isActive)
    {
        gameplayReferences.tractorFillbar.SetActive(isActive);
    }

    public void FillTractorFillbar(float duration)
    {
        gameplayReferences.tractorFillbarImage.fillAmount = 0;
        gameplayReferences.tractorFillbarImage.DOFillAmount(1, duration);
    }

    /// <summary>
    /// What the tractor carries on this run.
    /// </summary>
    public void UpdateTractorCollectedAmount(double collectedAmount)
    {
        gameplayReferences.tractorCollectedAmountText.text = Singleton<cUtils>.Instance.GetUICurrency(collectedAmount);
    }

    /// <summary>
    /// The stockpile the tractor unloads into and the vans load from.
    /// </summary>
    public void UpdateTractorHarvest(double harvest)
    {
        gameplayReferences.stockpileText.text = Singleton<cUtils>.Instance.GetUICurrency(harvest);
    }

    public void UpdateTractorUpgradeButton(int level, double upgradeCost)
    {
        gameplayReferences.tractorLevelText.text = "Lvl " + level;
        gameplayReferences.tractorUpgradeCostText.text = Singleton<cUtils>.Instance.GetUICurrency(upgradeCost);
    }
    #endregion

    #region MiniVan
    /// <summary>
    /// Adds the next van, "MiniVan1", "MiniVan2", ..., at the depot. cGameplay sets its model,
    /// offset and start.
    /// </summary>
    public MiniVan AddMiniVan()
    {
        miniVanCount++;
        GameObject miniVanObject = Object.Instantiate(Resources.Load<GameObject>("MiniVan"));
        miniVanObject.name = "MiniVan" + miniVanCount;
        miniVanObject.transform.SetParent(gameplayReferences.miniVanParent, false);
        MiniVan miniVan = miniVanObject.GetComponent<MiniVan>();
        // The prefab's layout: the delivered amount and its coin sit in the amount bubble, the
        // fill image in its bar.
        miniVan.amountCollected.transform.SetParent(miniVan.amountObject.transform, false);
        miniVan.coinImg.transform.SetParent(miniVan.amountObject.transform, false);
        miniVan.fillbarImage.transform.SetParent(miniVan.fillbar.transform, false);
        miniVan.sackFillImage.gameObject.SetActive(false);
        gameplayReferences.miniVanButtonExtension.gameObject.SetActive(true);
        return miniVan;
    }

    public void UpdateMiniVanUpgradeButton(int level, double upgradeCost)
    {
        gameplayReferences.miniVanLevelText.text = "Lvl " + level;
        gameplayReferences.miniVanUpgradeCostText.text = Singleton<cUtils>.Instance.GetUICurrency(upgradeCost);
    }

    /// <summary>
    /// The boost type icon belongs to an assigned manager only.
    /// </summary>
    public void SetMinivanButtonState(bool hasManager)
    {
        gameplayReferences.minivanManagerBoostImage.gameObject.SetActive(hasManager);
    }
    #endregion

    #region Unlocks
    public void EnableTractorAndMiniVanManagers()
    {
        gameplayReferences.tractorManagerButton.gameObject.SetActive(true);
        gameplayReferences.miniVanManagerButton.gameObject.SetActive(true);
    }

    public void EnableTractorAndMiniVanUpgrades()
    {
        gameplayReferences.tractorUpgradeButton.gameObject.SetActive(true);
        gameplayReferences.miniVanUpgradeButton.gameObject.SetActive(true);
    }
    #endregion

    #region Manager Boosts
    public void ApplyManagerBoostActiveEffect(ManagerType type, ManagerRank rank)
    {
        Image glow = GetBoostGlow(type);
        glow.color = Singleton<cGameplay>.Instance.GetManagerBoostGlowColor(rank);
        glow.gameObject.SetActive(true);
    }

    public void ApplyManagerBoostWaitingEffect(ManagerType type)
    {
        GetBoostGlow(type).gameObject.SetActive(false);
    }

    public void ApplyManagerBoostReadyEffect(ManagerType type)
    {
        GetBoostGlow(type).gameObject.SetActive(false);
    }

    /// <summary>
    /// Boosting shows the boost time left, Waiting the time until it is ready again.
    /// </summary>
    public void UpdateBoostTimerText(mPlayerManager playerManager)
    {
        Text timerText = GetBoostTimerText(playerManager.Type);
        switch (playerManager.CurrentState)
        {
            case ManagerBoostState.Boosting:
                timerText.text = "Boost " + Singleton<cUtils>.Instance.GetUITimeFormat(playerManager.RemainingBoostTime);
                break;
            case ManagerBoostState.Waiting:
                timerText.text = Singleton<cUtils>.Instance.GetUITimeFormat(playerManager.RemainingReadyTime);
                break;
            default:
                timerText.text = "Boost Ready";
                break;
        }
    }

    public void DisableAllBoostElements(ManagerType type)
    {
        GetBoostGlow(type).gameObject.SetActive(false);
        GetBoostTimerText(type).text = string.Empty;
    }

    public void PlayBoostAnimation(ManagerType type)
    {
        Transform parent = gameplayReferences.miniVanParent;
        mPlayerManager playerManager = Singleton<cGameplay>.Instance.PlayerMiniVanManager;
        if (type == ManagerType.Tractor)
        {
            parent = gameplayReferences.tractor;
            playerManager = Singleton<cGameplay>.Instance.PlayerTractorManager;
        }
        BoostAnimation boostAnimation = Object.Instantiate(Singleton<cGameplay>.Instance.GetBoostAnimationEffectObject());
        boostAnimation.transform.SetParent(parent, false);
        boostAnimation.SetGlowColor(Singleton<cGameplay>.Instance.GetManagerBoostGlowColor(playerManager.Rank));
    }
    #endregion

    #region World
    /// <summary>
    /// value is the normalized vertical scroll position; the arrows follow through
    /// cGameplay.OnGameplayScroll.
    /// </summary>
    public void ScrollGameplay(float value)
    {
        gameplayReferences.scrollRect.verticalNormalizedPosition = value;
    }

    public void ShakeWorld(float delay = 0)
    {
        ShakeWorld(kShakeIntensity, kShakeTime, delay);
    }

    /// <summary>
    /// Jolts the world by up to intensity units a few times over time, after delay, and puts it
    /// back where it was.
    /// </summary>
    public void ShakeWorld(int intensity, float time, float delay = 0)
    {
        Transform world = gameplayReferences.world;
        if (shakeSequence != null)
        {
            shakeSequence.Kill();
            world.localPosition = worldPosition;
        }
        worldPosition = world.localPosition;
        float stepTime = time / kShakeSteps;
        shakeSequence = DOTween.Sequence().AppendInterval(delay);
        for (int i = 0; i < kShakeSteps; i++)
        {
            Vector2 offset = Random.insideUnitCircle * intensity;
            shakeSequence.Append(world.DOLocalMove(worldPosition + new Vector3(offset.x, offset.y, 0), stepTime));
        }
        shakeSequence.Append(world.DOLocalMove(worldPosition, 0f))
            .AppendCallback(() => shakeSequence = null)
            .Play();
    }

    /// <summary>
    /// A bird ("Bird") flies in from the right side of the world; it flies and removes itself.
    /// </summary>
    public void SpawnBird()
    {
        GameObject birdObject = Object.Instantiate(Resources.Load<GameObject>("Bird"));
        birdObject.name = "Bird";
        birdObject.transform.SetParent(gameplayReferences.world, false);
        birdObject.transform.localPosition = new Vector3(400, Random.Range(-200f, 200f), 0);
        // The prefab's rBird flies the bird from its Start (a placeholder prefab gets it here).
        birdObject.GetComponent<rBird>();
    }
    #endregion

    #region Private Methods
    private void TractorClicked()
    {
        if (tractorTutorialArrow != null)
        {
            Object.Destroy(tractorTutorialArrow);
            tractorTutorialArrow = null;
            Singleton<cHUD>.Instance.RemoveTutorialStep(4);
        }
        Singleton<cGameplay>.Instance.TractorButtonClicked();
    }

    private void TractorUpgradeClicked()
    {
        Singleton<cGameplay>.Instance.UpgradeTractorLevel(1);
    }

    private void MiniVanUpgradeClicked()
    {
        Singleton<cGameplay>.Instance.UpgradeMiniVanLevel(1);
    }

    private void TractorManagerClicked()
    {
        Singleton<cManagerView>.Instance.Open(ManagerType.Tractor);
    }

    private void MiniVanManagerClicked()
    {
        Singleton<cManagerView>.Instance.Open(ManagerType.MiniVan);
    }

    private Image GetBoostGlow(ManagerType type)
    {
        return type == ManagerType.Tractor ? gameplayReferences.tractorManagerBoostGlow : gameplayReferences.miniVanManagerBoostGlow;
    }

    private Text GetBoostTimerText(ManagerType type)
    {
        return type == ManagerType.Tractor ? gameplayReferences.tractorBoostTimerText : gameplayReferences.miniVanBoostTimerText;
    }
    #endregion
}

/// <summary>
/// The gameplay prefab's references. ArrangeLayout nests them as the prefab does: the world in
/// the scroll view holds the farm column, the tractor ("Tractor", tapped to run) and the vans'
/// depot; each button holds its texts.
/// </summary>
public class rGameplay : MonoBehaviour
{
    public PinchableScrollRect scrollRect;
    public RectTransform world;
    public RectTransform farmPatchParent;
    public Text stockpileText;
    public eTree tree;

    public RectTransform tractor;
    public RectTransform tractorClickArea;
    public Animator tractorAnimator;
    public Text tractorCollectedAmountText;
    public GameObject tractorFillbar;
    public Image tractorFillbarImage;
    public ParticleSystem tractorDustParticle;
    public ParticleSystem tractor2xTrailParticle;
    public Button tractorUpgradeButton;
    public Text tractorLevelText;
    public Text tractorUpgradeCostText;
    public Button tractorManagerButton;
    public Image tractorManagerImage;
    public Text tractorManagerText;
    public Image tractorManagerBoostImage;
    public Image tractorManagerBoostGlow;
    public Text tractorBoostTimerText;

    public RectTransform miniVanParent;
    public Button miniVanButtonExtension;
    public Button miniVanUpgradeButton;
    public Text miniVanLevelText;
    public Text miniVanUpgradeCostText;
    public Button miniVanManagerButton;
    public Image miniVanManagerImage;
    public Text miniVanManagerText;
    public Image minivanManagerBoostImage;
    public Image miniVanManagerBoostGlow;
    public Text miniVanBoostTimerText;

    // The scroll view shows kViewHeight of the world; the rest (room for all 30 farms) scrolls.
    private const float kViewWidth = 1080f;
    private const float kViewHeight = 1920f;
    private const float kScrollRange = 7500f;

    public void ArrangeLayout()
    {
        scrollRect.horizontal = false;
        scrollRect.viewport.sizeDelta = new Vector2(kViewWidth, kViewHeight);
        scrollRect.content.sizeDelta = new Vector2(kViewWidth, kViewHeight + kScrollRange);
        Nest(scrollRect.content, scrollRect.viewport);
        Nest(world, scrollRect.content);
        Nest(farmPatchParent, world);
        Nest(stockpileText.transform, world);
        Nest(tree.transform, world);

        tractor.name = "Tractor";
        Nest(tractor, world);
        Nest(tractorClickArea, tractor);
        Nest(tractorAnimator.transform, tractor);
        Nest(tractorCollectedAmountText.transform, tractor);
        Nest(tractorFillbar.transform, tractor);
        Nest(tractorFillbarImage.transform, tractorFillbar.transform);
        Nest(tractorDustParticle.transform, tractor);
        Nest(tractor2xTrailParticle.transform, tractor);
        Nest(tractorUpgradeButton.transform, world);
        Nest(tractorLevelText.transform, tractorUpgradeButton.transform);
        Nest(tractorUpgradeCostText.transform, tractorUpgradeButton.transform);
        Nest(tractorManagerButton.transform, world);
        Nest(tractorManagerImage.transform, tractorManagerButton.transform);
        Nest(tractorManagerText.transform, tractorManagerButton.transform);
        Nest(tractorManagerBoostImage.transform, tractorManagerButton.transform);
        Nest(tractorManagerBoostGlow.transform, tractorManagerButton.transform);
        Nest(tractorBoostTimerText.transform, tractorManagerButton.transform);

        Nest(miniVanParent, world);
        Nest(miniVanButtonExtension.transform, world);
        Nest(miniVanUpgradeButton.transform, world);
        Nest(miniVanLevelText.transform, miniVanUpgradeButton.transform);
        Nest(miniVanUpgradeCostText.transform, miniVanUpgradeButton.transform);
        Nest(miniVanManagerButton.transform, world);
        Nest(miniVanManagerImage.transform, miniVanManagerButton.transform);
        Nest(miniVanManagerText.transform, miniVanManagerButton.transform);
        Nest(minivanManagerBoostImage.transform, miniVanManagerButton.transform);
        Nest(miniVanManagerBoostGlow.transform, miniVanManagerButton.transform);
        Nest(miniVanBoostTimerText.transform, miniVanManagerButton.transform);
    }

    /// <summary>
    /// isEmpty shows the free manager seat; otherwise the manager of that rank with the icon of
    /// its boost type.
    /// </summary>
    public void SetTractorManagerImage(ManagerRank rank, bool isEmpty)
    {
        SetManagerImage(tractorManagerImage, tractorManagerText, tractorManagerBoostImage, rank, isEmpty);
    }

    public void SetMiniVanManagerImage(ManagerRank rank, bool isEmpty)
    {
        SetManagerImage(miniVanManagerImage, miniVanManagerText, minivanManagerBoostImage, rank, isEmpty);
    }

    private void SetManagerImage(Image managerImage, Text managerText, Image boostImage, ManagerRank rank, bool isEmpty)
    {
        managerImage.sprite = Singleton<cUtils>.Instance.GetManagerSprite(rank);
        managerImage.gameObject.SetActive(!isEmpty);
        boostImage.gameObject.SetActive(!isEmpty);
        managerText.text = isEmpty ? "Hire Manager" : rank + " Manager";
    }

    private static void Nest(Transform child, Transform parent)
    {
        child.SetParent(parent, false);
    }
}
