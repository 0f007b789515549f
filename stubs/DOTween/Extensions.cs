// Stand-in for DOTween's extension methods (DG.Tweening): tween settings, sequence building, control,
// and the shortcuts on Transform, RectTransform and Image that the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return t.SetLoops(loops, LoopType.Restart); }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.AddItem(s.Duration, t, null); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.AddItem(s.LastInsert, t, null); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.AddItem(atPosition, t, null); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.AddInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.AddItem(s.Duration, null, callback); return s; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.playing = t.active; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

        /// <summary>Stops the tween; with complete it first jumps to the end and fires OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false) { t.DoKill(complete); }

        public static void Complete(this Tween t) { t.DoKill(true); }
        public static bool IsActive(this Tween t) { return t.active; }
        public static bool IsPlaying(this Tween t) { return t.active && t.playing; }
    }

    public static class ShortcutExtensions
    {
        private static float Lerp(float a, float b, float p) { return a + (b - a) * p; }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, duration, () => target.position, v => target.position = v, (s, p) => Vector3.Lerp(s, endValue, p));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, duration, () => target.localPosition, v => target.localPosition = v, (s, p) => Vector3.Lerp(s, endValue, p));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, duration, () => target.localPosition.x, v =>
            {
                Vector3 position = target.localPosition;
                position.x = v;
                target.localPosition = position;
            }, (s, p) => Lerp(s, endValue, p));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, duration, () => target.localPosition.y, v =>
            {
                Vector3 position = target.localPosition;
                position.y = v;
                target.localPosition = position;
            }, (s, p) => Lerp(s, endValue, p));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, duration, () => target.localScale, v => target.localScale = v, (s, p) => Vector3.Lerp(s, endValue, p));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, duration, () => target.localScale.x, v =>
            {
                Vector3 scale = target.localScale;
                scale.x = v;
                target.localScale = scale;
            }, (s, p) => Lerp(s, endValue, p));
        }

        /// <summary>Swings the scale by punch vibrato half-times, fading out, back to where it started.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return DOTween.Make(target, duration, () => target.localScale, v => target.localScale = v,
                (s, p) => p >= 1f ? s : s + punch * ((float)Math.Sin(p * vibrato * Math.PI) * (1f - p)));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, (s, p) => s + (endValue - s) * p);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Make(target, duration, () => target.fillAmount, v => target.fillAmount = v, (s, p) => Lerp(s, endValue, p));
        }

        /// <summary>Kills the running tweens made on this target; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
