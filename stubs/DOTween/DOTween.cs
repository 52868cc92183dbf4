// Stand-in for DOTween (DG.Tweening): the static DOTween class (Sequence, To, Kill, KillAll) and
// the clock that advances running tweens once per UnityEngine.Host.Frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> _running = new List<Tween>();

        static DOTween()
        {
            Host.Frame += Tick;
        }

        private static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (var tween in _running.ToArray())
            {
                if (tween.killed || tween.complete)
                {
                    _running.Remove(tween);
                    continue;
                }
                // A tween whose target has been destroyed stops without completing.
                var target = tween.target as UnityEngine.Object;
                if (!ReferenceEquals(target, null) && target == null)
                {
                    tween.Kill();
                    _running.Remove(tween);
                    continue;
                }
                tween.GoTo(tween.elapsed + dt);
                if (tween.killed || tween.complete)
                {
                    _running.Remove(tween);
                }
            }
        }

        /// <summary>
        /// Starts a new tween on the clock; one of zero duration completes at once.
        /// </summary>
        internal static T Add<T>(T tween) where T : Tween
        {
            if (tween.duration <= 0 && !(tween is Sequence))
            {
                tween.GoTo(0);
                return tween;
            }
            _running.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            _running.Remove(tween);
        }

        /// <summary>
        /// An empty sequence that starts on the next frame.
        /// </summary>
        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>
        /// Tweens an int from the getter's value to endValue, giving the setter whole numbers.
        /// </summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Add(new Tweener(null, duration,
                () => from = getter(),
                p => setter((int)Math.Round(from + (endValue - from) * p))));
        }

        /// <summary>
        /// Kills the tweens whose target is targetOrId, or targetOrId itself when it is a tween.
        /// Returns how many were killed.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null)
            {
                return 0;
            }
            int count = 0;
            var tween = targetOrId as Tween;
            if (tween != null && !tween.killed)
            {
                tween.Kill(complete);
                count++;
            }
            foreach (var t in _running.ToArray())
            {
                if (!t.killed && t.target != null && t.target.Equals(targetOrId))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Kills every running tween; with complete true they jump to their end first.
        /// </summary>
        public static int KillAll(bool complete = false)
        {
            var all = _running.ToArray();
            _running.Clear();
            foreach (var t in all)
            {
                t.Kill(complete);
            }
            return all.Length;
        }
    }
}
