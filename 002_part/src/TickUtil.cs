/*
 * Runs repeating callbacks on the shared game MonoBehaviour. Handlers are grouped by interval, and
 * each distinct interval gets one coroutine that calls all of its handlers. Each registration gets
 * a unique id for stopping it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TickUtil {
  const float PER_SECOND = 1;

  private class TickItem {
    public float duration;
    public bool isRepeat;
    public Action handler;

    public TickItem(float duration, Action handler) {
      this.isRepeat = true;
      this.duration = duration;
      this.handler = handler;
    }
  }

  static Dictionary<long, TickItem> _ticks = new Dictionary<long, TickItem>();
  /// <summary>
  /// Keyed by exact float interval, so 1 and 1f share a coroutine, but values that differ only
  /// slightly get separate ones.
  /// </summary>
  static Dictionary<float, Coroutine> _coroutines = new Dictionary<float, Coroutine>();
  static long _lastTickId;

  /// <summary>
  /// Ids come from the clock but always increase. Two calls reading the same tick value 100 get 100
  /// and 101.
  /// </summary>
  static long GenerateTickId() {
    long tickId = DateTime.Now.Ticks;
    if(tickId <= _lastTickId) {
      tickId = _lastTickId + 1;
    }
    _lastTickId = tickId;
    return tickId;
  }

  /// <summary>
  /// Handlers are copied into a new list, so a handler that stops a tick while the coroutine is
  /// calling handlers does not change the list being walked.
  /// </summary>
  static List<Action> GetHandlers(float time) {
    List<Action> handlers = new List<Action>();

    foreach(var item in _ticks) {
      if(item.Value.duration == time) {
        handlers.Add(item.Value.handler);
      }
    }

    return handlers;
  }

  public static long TickPerSecond(Action handler) {
    return Tick(PER_SECOND, handler);
  }

  /// <summary>
  /// Stops only the first registration found with this delegate, whatever its interval. The break
  /// ends the enumeration right after StopTick removes an entry from _ticks.
  /// </summary>
  public static void StopPerSecondTick(Action handler) {
    foreach(var item in _ticks) {
      if(item.Value.handler == handler) {
        StopTick(item.Key);
        break;
      }
    }
  }

  /// <summary>
  /// The coroutine runs the handlers once immediately, then after each interval; its first pass
  /// comes before the handler is stored, so a handler is first called an interval later (callers
  /// refresh once by hand). Adding a handler to an existing interval does not restart its timing.
  /// </summary>
  public static long Tick(float time, Action handler) {
    if(!_coroutines.ContainsKey(time)) {
      var coroutine = Game.Mono.StartCoroutine(CountdownHandler(time));
      _coroutines[time] = coroutine;
    }

    long tickId = GenerateTickId();
    _ticks[tickId] = new TickItem(time, handler);
    return tickId;
  }

  public static void StopTick(long tickId) {
    TickItem tick;
    if(_ticks.TryGetValue(tickId, out tick)) {
      _ticks.Remove(tickId);

      // The interval's coroutine is stopped only when no other handler still uses that interval.
      if(!_ticks.Any(item => item.Value.duration == tick.duration)) {
        Coroutine coroutine;
        if(_coroutines.TryGetValue(tick.duration, out coroutine)) {
          Game.Mono.StopCoroutine(coroutine);
          _coroutines.Remove(tick.duration);
        }
      }
    }
  }

  /// <summary>
  /// Drops all handlers and coroutines, so ids returned earlier no longer stop anything.
  /// </summary>
  public static void StopAll() {
    foreach(var item in _coroutines) {
      Game.Mono.StopCoroutine(item.Value);
    }

    _ticks.Clear();
    _coroutines.Clear();
  }

  static IEnumerator CountdownHandler(float time) {
    while(true) {
      var handlers = GetHandlers(time);
      for(var i = 0; i < handlers.Count; i++) {
        var handler = handlers[i];
        handler();
      }

      // Real-time waiting ignores Time.timeScale, so ticks keep running while the game is paused
      // or slowed.
      yield return new WaitForSecondsRealtime(time);
    }
  }
}
