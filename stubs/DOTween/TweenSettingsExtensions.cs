// Stand-in for DOTween (DG.Tweening): the chained settings the game calls on tweens and
// sequences (OnComplete, SetAutoKill, Play, Insert, InsertCallback).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Called once when the tween completes; at once if it has completed already.
        /// </summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            if (t.complete && !t.killed && action != null)
            {
                action();
            }
            return t;
        }

        /// <summary>
        /// Completed tweens are always dropped from the clock here, so this changes nothing.
        /// </summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            return t;
        }

        /// <summary>
        /// Tweens start on their own on the next frame, so this changes nothing.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        /// <summary>
        /// Places a tween on the sequence's timeline at atPosition seconds.
        /// </summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t, null);
            return s;
        }

        /// <summary>
        /// Places a callback on the sequence's timeline at atPosition seconds.
        /// </summary>
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s.Add(atPosition, null, callback);
            return s;
        }
    }
}
