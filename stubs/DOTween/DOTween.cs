// Stand-in for DOTween (DG.Tweening): tweens and sequences that really run over game time, driven by
// Standin.Hooks.TweenUpdate. Every ease is linear; a sequence's Yoyo loops restart.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public static class DOTween
    {
        // Tweens that run on their own (not inside a sequence), in creation order.
        private static readonly List<Tween> running = new List<Tween>();

        static DOTween()
        {
            Standin.Hooks.TweenUpdate += Update;
            Standin.Hooks.Resetting += Clear;
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>Kills the running tweens of this target; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in running.ToArray())
            {
                if (tween.active && tween.target != null && tween.target.Equals(targetOrId))
                {
                    tween.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            running.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            running.Remove(tween);
        }

        /// <summary>A tweener from the value at its start (read after any delay) by value(start, progress).</summary>
        internal static Tweener Make<T>(object target, float duration, Func<T> getter, Action<T> setter, Func<T, float, T> value)
        {
            T start = default(T);
            Tweener tweener = new Tweener();
            tweener.target = target;
            tweener.duration = duration;
            tweener.startup = () => start = getter();
            tweener.apply = p => setter(value(start, p));
            return Add(tweener);
        }

        private static void Clear()
        {
            foreach (Tween tween in running)
            {
                tween.active = false;
            }
            running.Clear();
        }

        /// <summary>A tween made since the last update starts now; one whose target was destroyed dies silently.</summary>
        private static void Update(float deltaTime)
        {
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.active || !tween.playing)
                {
                    continue;
                }
                if (tween.TargetDestroyed())
                {
                    tween.active = false;
                    running.Remove(tween);
                    continue;
                }
                tween.Advance(deltaTime * tween.timeScale);
            }
        }
    }

    public abstract class Tween
    {
        public float timeScale = 1f;

        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal TweenCallback onKill;
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool isSequenced;
        private float elapsed;

        /// <summary>One loop, without the delay.</summary>
        internal abstract float Duration { get; }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : delay + Duration * loops; } }

        /// <summary>Brings the tween to this time since its start (delay included).</summary>
        internal abstract void Render(float time, bool callbacks);

        internal virtual bool TargetDestroyed()
        {
            UnityEngine.Object unityObject = target as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }

        internal void Advance(float deltaTime)
        {
            elapsed += deltaTime;
            float full = FullDuration;
            bool end = elapsed >= full;
            if (end)
            {
                elapsed = full;
            }
            Render(elapsed, true);
            if (end && active)
            {
                Call(onComplete);
                DoKill(false);
            }
        }

        internal void DoKill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete && loops >= 0)
            {
                Render(FullDuration, false);
                Call(onComplete);
            }
            active = false;
            playing = false;
            DOTween.Remove(this);
            Call(onKill);
        }

        /// <summary>DOTween's safe mode: an error in a callback is logged, not thrown.</summary>
        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    public class Tweener : Tween
    {
        internal float duration;
        internal Action startup;
        internal Action<float> apply;

        internal override float Duration { get { return duration; } }

        internal override void Render(float time, bool callbacks)
        {
            if (time < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                startup();
            }
            float t = time - delay;
            float progress = 1f;
            int loop = 0;
            if (duration > 0f)
            {
                loop = (int)(t / duration);
                if (loops >= 0 && loop >= loops)
                {
                    loop = loops - 1;
                }
                else
                {
                    progress = (t - loop * duration) / duration;
                }
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                progress = 1f - progress;
            }
            apply(progress);
            Call(onUpdate);
        }
    }

    /// <summary>Appended tweens run one after another, joined ones alongside, callbacks fire at their moment.</summary>
    public sealed class Sequence : Tween
    {
        private class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        // Sorted by start time, then by insertion.
        private readonly List<Item> items = new List<Item>();
        private float duration;
        private float lastInsert;
        private int loop;

        internal override float Duration { get { return duration; } }

        internal void AddItem(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                DOTween.Remove(tween);
                tween.isSequenced = true;
                duration = Math.Max(duration, at + tween.FullDuration);
                lastInsert = at;
            }
            else
            {
                duration = Math.Max(duration, at);
            }
            int index = items.Count;
            while (index > 0 && items[index - 1].at > at)
            {
                index--;
            }
            items.Insert(index, new Item { at = at, tween = tween, callback = callback });
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        internal float LastInsert { get { return lastInsert; } }

        internal override bool TargetDestroyed()
        {
            foreach (Item item in items)
            {
                if (item.tween != null && item.tween.TargetDestroyed())
                {
                    return true;
                }
            }
            return false;
        }

        internal override void Render(float time, bool callbacks)
        {
            if (time < delay)
            {
                return;
            }
            started = true;
            float t = time - delay;
            if (duration > 0f && loops != 1)
            {
                int current = (int)(t / duration);
                if (loops >= 0 && current >= loops)
                {
                    current = loops - 1;
                    t = duration;
                }
                else
                {
                    t -= current * duration;
                }
                if (current != loop)
                {
                    // Finish the loop that ended, then start the next from its beginning.
                    RenderItems(duration, callbacks);
                    foreach (Item item in items)
                    {
                        item.done = false;
                    }
                    loop = current;
                }
            }
            RenderItems(t, callbacks);
            Call(onUpdate);
        }

        private void RenderItems(float t, bool callbacks)
        {
            for (int i = 0; i < items.Count && active; i++)
            {
                Item item = items[i];
                if (item.at > t)
                {
                    break;
                }
                if (item.done)
                {
                    continue;
                }
                if (item.callback != null)
                {
                    item.done = true;
                    if (callbacks)
                    {
                        Call(item.callback);
                    }
                    continue;
                }
                if (!item.tween.active)
                {
                    item.done = true;
                    continue;
                }
                float local = t - item.at;
                float full = item.tween.FullDuration;
                bool end = local >= full;
                item.tween.Render(end ? full : local, callbacks);
                if (end)
                {
                    item.done = true;
                    if (callbacks)
                    {
                        Call(item.tween.onComplete);
                    }
                }
            }
        }
    }
}
