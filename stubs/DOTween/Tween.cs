// Stand-in for DOTween (DG.Tweening): the tween types Tween, Tweener and Sequence, written from
// the game's calls. Tweens advance on UnityEngine.Host.Frame by Time.deltaTime, linearly; a
// zero duration finishes at once.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Something that runs for a duration and then completes: a single value tween or a sequence.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool complete;
        internal bool killed;
        internal TweenCallback onComplete;

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration < 0 ? 0 : duration;
        }

        /// <summary>
        /// Moves the tween to the given time from its start; completes it at the end.
        /// </summary>
        internal void GoTo(float time)
        {
            if (complete || killed)
            {
                return;
            }
            if (!started)
            {
                started = true;
                OnStart();
            }
            elapsed = time < duration ? time : duration;
            OnGoTo(elapsed);
            if (killed)
            {
                return;
            }
            if (elapsed >= duration)
            {
                complete = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        internal abstract void OnStart();

        internal abstract void OnGoTo(float time);

        /// <summary>
        /// Stops the tween where it is; its OnComplete is not called.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete)
            {
                GoTo(duration);
            }
            killed = true;
        }
    }

    /// <summary>
    /// A tween of one value from its current value to an end value.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Action _capture;
        private readonly Action<float> _apply;

        /// <param name="capture">reads the start value when the tween starts</param>
        /// <param name="apply">sets the value for a progress from 0 to 1</param>
        internal Tweener(object target, float duration, Action capture, Action<float> apply)
            : base(target, duration)
        {
            _capture = capture;
            _apply = apply;
        }

        internal override void OnStart()
        {
            _capture();
        }

        internal override void OnGoTo(float time)
        {
            _apply(duration <= 0 ? 1f : time / duration);
        }
    }

    /// <summary>
    /// Tweens and callbacks placed on one timeline; each starts at its own position. Items run in
    /// the order of their positions; at equal positions, in the order added.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool called;
        }

        private readonly List<Item> _items = new List<Item>();

        internal Sequence() : base(null, 0)
        {
        }

        /// <summary>Places the item after those at or before its position; a tween leaves the clock (the sequence advances it).</summary>
        internal void Add(float atPosition, Tween tween, TweenCallback callback)
        {
            _items.Insert(_items.FindLastIndex(i => i.at <= atPosition) + 1, new Item { at = atPosition, tween = tween, callback = callback });
            if (tween != null)
            {
                DOTween.Remove(tween);
            }
            float end = atPosition + (tween != null ? tween.duration : 0);
            if (end > duration)
            {
                duration = end;
            }
        }

        internal override void OnStart()
        {
        }

        internal override void OnGoTo(float time)
        {
            foreach (var item in _items.ToArray())
            {
                if (killed)
                {
                    return;
                }
                if (time < item.at)
                {
                    continue;
                }
                if (item.tween != null)
                {
                    item.tween.GoTo(time - item.at);
                }
                else if (!item.called)
                {
                    item.called = true;
                    item.callback();
                }
            }
        }
    }
}
