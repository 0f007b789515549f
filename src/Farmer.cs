/*
 * Runs one farmer's work cycle as a single DOTween sequence: walk to the farm, harvest, walk back
 * to the cart, hand the harvest to the farm patch view, then choose what comes next. With a
 * manager the cycle repeats; before the tutorial is done the farmer stands idle; otherwise an idle
 * coroutine alternates standing and hat-waving. isAnimating stops runs from overlapping, and a tap
 * during a run doubles its speed.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Farmer : MonoBehaviour
{
	private float _farmingTime = 4f;

	private float _farmingSpeedBoost = 1f;

	private float _walkingSpeedBoost = 1f;

	private bool isWorking;

	public bool hasManager;

	public vFarmPatch farmPatchView;

	public float farmPosition;

	public float cartPosition;

	public float xPositionOffset;

	private bool isAnimating;

	public Animator animator;

	public RectTransform animatorRectTransform;

	public ParticleSystem harvestingParticle;

	public ParticleSystem m_2xSpeedTrailParticle;

	private Coroutine idleCoroutine;

	private Sequence currentSequence;

	public float FarmingSpeedBoost
	{
		get
		{
			return _farmingSpeedBoost;
		}
		set
		{
			_farmingSpeedBoost = value;
		}
	}

	public float WalkingSpeedBoost
	{
		get
		{
			return _walkingSpeedBoost;
		}
		set
		{
			_walkingSpeedBoost = value;
		}
	}

	public void PlayIdleAnimation(float timeOffset = 0f)
	{
		idleCoroutine = StartCoroutine(PlayIdleAnimations(timeOffset));
	}

	public bool PlayFarmingAnimation(float timeOffset = 0f, bool userClicked = false)
	{
		if (!isAnimating)
		{
			isAnimating = true;
			// Stops the idle coroutine and undoes the hat-wave offset and scale before the walk
			// starts.
			ResetIdleState();
			Remove2xEffect();
			// Boosts shorten durations: a farming time of 4 with a boost of 2 gives 2 s, and the
			// model's walking time is divided the same way.
			float farmingDuration = _farmingTime / _farmingSpeedBoost;
			float walkingDuration = (float)farmPatchView.FarmModel.WalkingTime / _walkingSpeedBoost;
			float farmingAnimationSpeed = _farmingSpeedBoost;
			float walkingAnimationSpeed = _walkingSpeedBoost;
			// A zero-length DOScaleX to -1 flips the farmer instantly to face the farm. Each clip
			// also resizes the rect to fit its frame.
			currentSequence = DOTween.Sequence().AppendInterval(timeOffset).Append(transform.DOScaleX(-1f, 0f)).AppendCallback(delegate
			{
				animator.speed = walkingAnimationSpeed;
				animator.Play("WalkCycle");
				animatorRectTransform.sizeDelta = new Vector2(72f, 92f);
			})
				.Append(transform.DOLocalMoveX(farmPosition + xPositionOffset, walkingDuration).SetEase(Ease.Linear))
				.AppendCallback(delegate
				{
					animator.speed = farmingAnimationSpeed;
					animator.Play("Harvesting");
					animatorRectTransform.sizeDelta = new Vector2(94f, 89f);
					// isWorking is true only during the harvest interval, so harvest particles can
					// only start then.
					isWorking = true;
				})
				.AppendInterval(farmingDuration)
				.Append(transform.DOScaleX(1f, 0f))
				.AppendCallback(delegate
				{
					isWorking = false;
					ClearHarvestingEffect();
					animator.speed = walkingAnimationSpeed;
					animator.Play("WalkCycleWithBag");
					animatorRectTransform.sizeDelta = new Vector2(108f, 94f);
				})
				.Append(transform.DOLocalMoveX(cartPosition + xPositionOffset, walkingDuration).SetEase(Ease.Linear))
				.AppendCallback(farmPatchView.AddHarvestToCart)
				.Append(transform.DOScaleX(-1f, 0f))
				.AppendCallback(delegate
				{
					// isAnimating is cleared before picking the next state, so the manager branch
					// can start a new run.
					isAnimating = false;
					if (hasManager)
					{
						PlayFarmingAnimation();
					}
					else if (!Singleton<cMasterPrefs>.Instance.IsTutorialComplete)
					{
						PlayIdleAnimationState();
					}
					else
					{
						PlayIdleAnimation();
					}
				});
			currentSequence.Play();
			return true;
		}
		// A tap during a run returns false but speeds the current sequence to 2x and shows the
		// trail. The next run builds a fresh sequence at normal speed and removes the trail.
		if (userClicked)
		{
			SetWorkScale(2f);
			Apply2xEffect();
		}
		return false;
	}

	private void ResetIdleState()
	{
		if (idleCoroutine != null)
		{
			StopCoroutine(idleCoroutine);
			idleCoroutine = null;
		}
		animatorRectTransform.localScale = Vector3.one;
		animatorRectTransform.anchoredPosition = new Vector2(0f, 0f);
	}

	private IEnumerator PlayIdleAnimations(float timeOffset)
	{
		yield return new WaitForSeconds(timeOffset);
		// The loop ends once a manager is assigned or a run begins. ResetIdleState can also stop
		// it directly.
		while (!hasManager && !isAnimating)
		{
			PlayIdleAnimationState();
			yield return new WaitForSeconds(4.5f);
			// The wave clip needs a larger, shifted and slightly scaled rect, which
			// PlayIdleAnimationState resets.
			animator.Play("FarmerWavingHat");
			animatorRectTransform.sizeDelta = new Vector2(111f, 107f);
			animatorRectTransform.anchoredPosition = new Vector2(-20f, 11f);
			animatorRectTransform.localScale = Vector3.one * 1.1f;
			yield return new WaitForSeconds(2f);
		}
	}

	private void PlayIdleAnimationState()
	{
		animatorRectTransform.anchoredPosition = new Vector2(0f, 0f);
		animatorRectTransform.localScale = Vector3.one;
		animator.Play("FarmerIdle");
		animatorRectTransform.sizeDelta = new Vector2(72f, 92f);
	}

	public void PlayHarvestingEffect()
	{
		// Called through the animation-event relay; outside the harvest phase it does nothing.
		if (isWorking)
		{
			harvestingParticle.Play();
		}
	}

	public void ClearHarvestingEffect()
	{
		harvestingParticle.Clear();
	}

	public void Apply2xEffect()
	{
		// The isPlaying check stops repeated taps from restarting the trail or punching again.
		if (!m_2xSpeedTrailParticle.isPlaying)
		{
			m_2xSpeedTrailParticle.Play();
			Singleton<cAnimation>.Instance.PlayPunchAnimation(animatorRectTransform, 0.2f, 0.3f);
		}
	}

	private void Remove2xEffect()
	{
		m_2xSpeedTrailParticle.Stop();
		m_2xSpeedTrailParticle.Clear();
	}

	public void SetWorkScale(float scale)
	{
		// Time scale and animator speed change only when the requested scale differs, so repeated
		// 2x taps leave them alone.
		if (!Mathf.Approximately(currentSequence.timeScale, scale))
		{
			if (currentSequence != null)
			{
				currentSequence.timeScale = scale;
			}
			animator.speed = scale;
		}
	}
}
