// Stand-in for the Spine runtime (namespace Spine): AnimationState, TrackEntry, Animation, Event
// and EventData, written from the game's calls. Tracks play named animations; an entry reaches
// its end after its animation's duration (one 30 fps frame for an animation the data lacks) and
// then raises the custom events of that animation and Complete. The fields the game reads and
// writes (animation, animationStart, animationEnd, trackTime, timeScale) are public.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string name;

        /// <summary>Length in seconds.</summary>
        public float duration;

        /// <summary>Names of the custom events raised during each play.</summary>
        public List<string> events = new List<string>();

        public Animation()
        {
        }

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    public class EventData
    {
        public string Name { get; private set; }

        public EventData(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// A custom event raised by an animation while it plays.
    /// </summary>
    public class Event
    {
        public EventData Data { get; private set; }

        public Event(EventData data)
        {
            Data = data;
        }
    }

    /// <summary>
    /// One animation playing (or queued) on a track.
    /// </summary>
    public class TrackEntry
    {
        public Animation animation;
        public float animationStart;
        public float animationEnd;
        public float trackTime;
        public float timeScale = 1f;
        internal bool loop;
        internal int trackIndex;
        internal float delay;
        // How many times the entry has reached its end (each loop counts once).
        internal int completions;

        public float TrackTime
        {
            get { return trackTime; }
            set { trackTime = value; }
        }

        public float AnimationEnd
        {
            get { return animationEnd; }
            set { animationEnd = value; }
        }

        public bool Loop
        {
            get { return loop; }
            set { loop = value; }
        }

        /// <summary>
        /// Plays the entry again from its start.
        /// </summary>
        public void Reset()
        {
            trackTime = 0;
            completions = 0;
        }

        public override string ToString()
        {
            return animation == null ? "<none>" : animation.name;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Interrupt;
        public event TrackEntryDelegate End;
        public event TrackEntryDelegate Dispose;
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        private const float DefaultDuration = 1f / 30f;

        private readonly SkeletonData _data;
        private readonly List<TrackEntry> _current = new List<TrackEntry>();
        private readonly List<List<TrackEntry>> _queued = new List<List<TrackEntry>>();

        public float TimeScale { get; set; }

        public AnimationState(SkeletonData data)
        {
            _data = data;
            TimeScale = 1f;
        }

        private void EnsureTrack(int trackIndex)
        {
            while (_current.Count <= trackIndex)
            {
                _current.Add(null);
                _queued.Add(new List<TrackEntry>());
            }
        }

        private TrackEntry NewEntry(int trackIndex, Animation animation, bool loop)
        {
            return new TrackEntry
            {
                animation = animation,
                animationEnd = animation.duration,
                loop = loop,
                trackIndex = trackIndex
            };
        }

        private Animation FindAnimation(string animationName)
        {
            Animation animation = _data != null ? _data.FindAnimation(animationName) : null;
            return animation ?? new Animation(animationName, DefaultDuration);
        }

        /// <summary>
        /// Replaces what plays on the track (and drops what was queued there) by the animation.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetEntry(trackIndex, NewEntry(trackIndex, FindAnimation(animationName), loop));
        }

        /// <summary>
        /// Queues the animation after the track's last entry, or plays it at once on an empty track.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            EnsureTrack(trackIndex);
            var entry = NewEntry(trackIndex, FindAnimation(animationName), loop);
            if (_current[trackIndex] == null)
            {
                return SetEntry(trackIndex, entry);
            }
            entry.delay = delay;
            _queued[trackIndex].Add(entry);
            return entry;
        }

        /// <summary>
        /// Plays the empty animation (the setup pose) on the track.
        /// </summary>
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            return SetEntry(trackIndex, NewEntry(trackIndex, new Animation("<empty>", 0), false));
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < _current.Count ? _current[trackIndex] : null;
        }

        /// <summary>
        /// Poses the skeleton; there is nothing to draw, so this changes nothing.
        /// </summary>
        public bool Apply(Skeleton skeleton)
        {
            return true;
        }

        private TrackEntry SetEntry(int trackIndex, TrackEntry entry)
        {
            EnsureTrack(trackIndex);
            TrackEntry old = _current[trackIndex];
            var dropped = new List<TrackEntry>(_queued[trackIndex]);
            _queued[trackIndex].Clear();
            _current[trackIndex] = entry;
            if (old != null)
            {
                if (Interrupt != null) Interrupt(old);
                if (End != null) End(old);
                if (Dispose != null) Dispose(old);
            }
            foreach (var q in dropped)
            {
                if (Dispose != null) Dispose(q);
            }
            if (Start != null) Start(entry);
            return entry;
        }

        /// <summary>
        /// Advances every track by delta seconds (times TimeScale and the entry's timeScale). An
        /// entry that reaches its end raises its animation's events and Complete (a looping entry
        /// once per loop); then the next queued entry, if any, takes its place.
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < _current.Count; i++)
            {
                TrackEntry entry = _current[i];
                if (entry == null)
                {
                    continue;
                }
                float step = delta * TimeScale * entry.timeScale;
                if (step <= 0)
                {
                    continue;
                }
                entry.trackTime += step;
                float length = entry.animationEnd - entry.animationStart;
                int reached = length <= 0 ? 1 : (int)(entry.trackTime / length);
                if (!entry.loop && reached > 1)
                {
                    reached = 1;
                }
                if (reached > entry.completions)
                {
                    entry.completions = reached;
                    if (Event != null && entry.animation.events != null)
                    {
                        foreach (var name in entry.animation.events)
                        {
                            Event(entry, new Spine.Event(new EventData(name)));
                        }
                    }
                    if (Complete != null) Complete(entry);
                }
                // The handlers may have set another animation on this track.
                if (_current[i] == entry && entry.completions > 0 && _queued[i].Count > 0
                    && entry.trackTime >= length + _queued[i][0].delay)
                {
                    TrackEntry next = _queued[i][0];
                    _queued[i].RemoveAt(0);
                    _current[i] = next;
                    if (End != null) End(entry);
                    if (Dispose != null) Dispose(entry);
                    if (Start != null) Start(next);
                }
            }
        }
    }
}
