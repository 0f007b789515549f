using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Small reusable tweens: slides, punches and the bobbing tutorial arrow.
/// </summary>
public class cAnimation : Singleton<cAnimation>
{
    #region Private Fields
    private const float kPunchDuration = 0.3f;
    private const float kArrowBobHeight = 20f;
    private const float kArrowBobTime = 0.4f;

    private class Punch
    {
        public Sequence sequence;
        public Vector3 baseScale;
    }

    /// <summary>
    /// The running punch per target, so a new punch starts from the target's real scale instead
    /// of a scale that is still punched.
    /// </summary>
    private Dictionary<Transform, Punch> punches = new Dictionary<Transform, Punch>();
    #endregion

    #region Public Methods
    /// <summary>
    /// Slides the target on local y from startPosition to endPosition over time.
    /// </summary>
    public void PlayAnimation(AnimationType type, Transform target, float time, float startPosition, float endPosition)
    {
        Vector3 position = target.localPosition;
        position.y = startPosition;
        target.localPosition = position;
        target.DOLocalMoveY(endPosition, time).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Grows the target by punch (0.15 is 15%) and brings it back, in duration seconds.
    /// </summary>
    public void PlayPunchAnimation(Transform target, float punch, float duration = kPunchDuration)
    {
        PlayPunchAnimation(target, punch, duration, null);
    }

    /// <summary>
    /// As above, then calls onComplete.
    /// </summary>
    public void PlayPunchAnimation(Transform target, float punch, Action onComplete)
    {
        PlayPunchAnimation(target, punch, kPunchDuration, onComplete);
    }

    /// <summary>
    /// Bobs the arrow up and down until it is destroyed.
    /// </summary>
    public void PlayTutorialArrowAnimation(RectTransform arrow)
    {
        PlayArrowBob(arrow, arrow.localPosition.y);
    }
    #endregion

    #region Private Methods
    private void PlayPunchAnimation(Transform target, float punch, float duration, Action onComplete)
    {
        Punch running;
        Vector3 baseScale = target.localScale;
        if (punches.TryGetValue(target, out running))
        {
            running.sequence.Kill();
            baseScale = running.baseScale;
            target.localScale = baseScale;
        }

        Punch current = new Punch();
        current.baseScale = baseScale;
        current.sequence = DOTween.Sequence()
            .Append(target.DOScale(baseScale * (1f + punch), duration * 0.5f))
            .Append(target.DOScale(baseScale, duration * 0.5f))
            .AppendCallback(() =>
            {
                Punch stored;
                if (punches.TryGetValue(target, out stored) && stored == current)
                {
                    punches.Remove(target);
                }
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        punches[target] = current;
        current.sequence.Play();
    }

    private void PlayArrowBob(RectTransform arrow, float baseY)
    {
        if (arrow == null)
        {
            return;
        }
        DOTween.Sequence()
            .Append(arrow.DOLocalMoveY(baseY + kArrowBobHeight, kArrowBobTime))
            .Append(arrow.DOLocalMoveY(baseY, kArrowBobTime))
            .AppendCallback(() => PlayArrowBob(arrow, baseY))
            .Play();
    }
    #endregion
}
