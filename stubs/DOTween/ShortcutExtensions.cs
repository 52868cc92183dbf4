// Stand-in for DOTween (DG.Tweening): the shortcuts on Transform (DOScale) and Component
// (DOKill) that the game calls.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Tweener(target, duration,
                () => from = target.localScale,
                p => target.localScale = from + (endValue - from) * p));
        }

        /// <summary>
        /// Kills the tweens running on this component. Returns how many were killed.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
