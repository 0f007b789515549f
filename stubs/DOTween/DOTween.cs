// Stand-in for DOTween (DG.Tweening): tweens and sequences that really run over game time, driven by
// Standin.Hooks.TweenUpdate. Every ease is linear.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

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
                // Only the tween's target is compared. DOTween also matches an id set with SetId,
                // and these tweens have no id.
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

        /// <summary>A tweener from the value at its start (in a sequence, when the sequence reaches it) by value(start, progress).</summary>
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
                if (!tween.active)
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
        internal bool active = true;
        private float elapsed;

        internal abstract float Duration { get; }

        /// <summary>Brings the tween to this time since its start.</summary>
        internal abstract void Render(float time);

        internal virtual bool TargetDestroyed()
        {
            UnityEngine.Object unityObject = target as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }

        internal void Advance(float deltaTime)
        {
            elapsed += deltaTime;
            bool end = elapsed >= Duration;
            if (end)
            {
                elapsed = Duration;
            }
            Render(elapsed);
            if (end && active)
            {
                DoKill(false);
            }
        }

        internal void DoKill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                Render(Duration);
            }
            active = false;
            DOTween.Remove(this);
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
        private bool started;

        internal override float Duration { get { return duration; } }

        internal override void Render(float time)
        {
            if (!started)
            {
                started = true;
                startup();
            }
            apply(duration > 0f ? Math.Min(time / duration, 1f) : 1f);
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

        internal override float Duration { get { return duration; } }

        internal void AddItem(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                DOTween.Remove(tween);
                duration = Math.Max(duration, at + tween.Duration);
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

        internal override void Render(float t)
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
                    Call(item.callback);
                    continue;
                }
                if (!item.tween.active)
                {
                    item.done = true;
                    continue;
                }
                float local = t - item.at;
                float full = item.tween.Duration;
                bool end = local >= full;
                item.tween.Render(end ? full : local);
                if (end)
                {
                    item.done = true;
                }
            }
        }
    }
}
