// Stand-in for DOTween's extension methods (DG.Tweening): tween settings, sequence building, control,
// and the shortcuts on Transform and Image that the game calls.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>Every ease runs linear.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.AddItem(s.Duration, t, null); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.AddInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.AddItem(s.Duration, null, callback); return s; }
    }

    public static class TweenExtensions
    {
        /// <summary>A tween plays from its creation (DOTween's autoplay), so Play has nothing left to start.</summary>
        public static T Play<T>(this T t) where T : Tween { return t; }

        /// <summary>
        /// This stub has no complete argument and always kills without completing, while DOTween's
        /// Kill also takes a complete flag that first sends the tween to its end.
        /// </summary>
        public static void Kill(this Tween t) { t.DoKill(false); }
    }

    public static class ShortcutExtensions
    {
        private static float Lerp(float a, float b, float p) { return a + (b - a) * p; }

        /// <summary>
        /// The snapping argument is ignored here and in the other shortcuts that take it, while in
        /// DOTween true rounds the tweened values to whole numbers.
        /// </summary>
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

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Make(target, duration, () => target.fillAmount, v => target.fillAmount = v, (s, p) => Lerp(s, endValue, p));
        }

        /// <summary>Kills the running tweens made on this target (with complete, each first jumps to its end); returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
