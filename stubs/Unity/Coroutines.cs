// Stand-in for Unity's coroutine types: Coroutine (a handle), YieldInstruction,
// CustomYieldInstruction, WaitForSeconds (scaled time), WaitForSecondsRealtime (unscaled) and
// WaitUntil. Host.Step resumes them.

namespace UnityEngine
{
    using System;
    using System.Collections;

    /// <summary>
    /// Yield objects for coroutines: WaitForSeconds only carries its delay, while
    /// WaitForSecondsRealtime and WaitUntil answer keepWaiting when polled, the former measuring
    /// simulated unscaled time rather than the wall clock.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object waitingOn;
        internal int yieldFrame;
        internal float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float _deadline = -1f;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        internal void Begin()
        {
            _deadline = Time.realtimeSinceStartup + waitTime;
        }

        public override bool keepWaiting
        {
            get
            {
                if (_deadline < 0f)
                {
                    Begin();
                }
                if (Time.realtimeSinceStartup < _deadline)
                {
                    return true;
                }
                _deadline = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !_predicate(); }
        }
    }
}
