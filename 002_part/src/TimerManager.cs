using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the timeouts and intervals of Utils.SetTimeout/SetInterval, on game time (Time.time);
/// GameMain runs Update every frame. Ids start at 1, so 0 never names a timer.
/// </summary>
public class TimerManager
{
    private class Timer
    {
        public long id;
        public Action action;
        public float seconds;
        public float dueTime;
    }

    private long _lastId;
    private readonly Dictionary<long, Timer> _timeouts = new Dictionary<long, Timer>();
    private readonly Dictionary<long, Timer> _intervals = new Dictionary<long, Timer>();

    public long SetTimeout(Action action, float seconds)
    {
        return Add(_timeouts, action, seconds);
    }

    public long SetInterval(Action action, float seconds)
    {
        return Add(_intervals, action, seconds);
    }

    public void ClearTimeout(long id)
    {
        _timeouts.Remove(id);
    }

    public void ClearInterval(long id)
    {
        _intervals.Remove(id);
    }

    public void ClearAllTimeout()
    {
        _timeouts.Clear();
    }

    public void ClearAllInterval()
    {
        _intervals.Clear();
    }

    /// <summary>
    /// Runs every timer that is due, earliest first (ties in creation order). A timeout is
    /// removed before it runs; an interval runs at most once per frame. Timers set while this
    /// runs wait for a later frame.
    /// </summary>
    public void Update()
    {
        float now = Time.time;
        List<Timer> due = new List<Timer>();
        foreach (Timer timer in _timeouts.Values)
        {
            if (timer.dueTime <= now) due.Add(timer);
        }
        foreach (Timer timer in _intervals.Values)
        {
            if (timer.dueTime <= now) due.Add(timer);
        }
        due.Sort((a, b) => a.dueTime != b.dueTime ? a.dueTime.CompareTo(b.dueTime) : a.id.CompareTo(b.id));

        foreach (Timer timer in due)
        {
            if (_timeouts.Remove(timer.id))
            {
                timer.action();
            }
            else if (_intervals.ContainsKey(timer.id))
            {
                timer.dueTime = Math.Max(timer.dueTime + timer.seconds, now);
                timer.action();
            }
        }
    }

    private long Add(Dictionary<long, Timer> timers, Action action, float seconds)
    {
        Timer timer = new Timer
        {
            id = ++_lastId,
            action = action,
            seconds = seconds,
            dueTime = Time.time + seconds
        };
        timers.Add(timer.id, timer);
        return timer.id;
    }
}
