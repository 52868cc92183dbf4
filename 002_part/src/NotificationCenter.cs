using System;
using System.Collections.Generic;

/// <summary>
/// Name-keyed notification bus between the actor data and the view models.
/// </summary>
public class NotificationCenter
{
    private static NotificationCenter _instance;

    private readonly Dictionary<string, List<Action<Notice>>> _observers = new Dictionary<string, List<Action<Notice>>>();

    public static NotificationCenter GetInstance()
    {
        if (_instance == null)
        {
            _instance = new NotificationCenter();
        }
        return _instance;
    }

    public void AddObserver(string name, Action<Notice> handler)
    {
        List<Action<Notice>> handlers;
        if (!_observers.TryGetValue(name, out handlers))
        {
            handlers = new List<Action<Notice>>();
            _observers.Add(name, handlers);
        }
        handlers.Add(handler);
    }

    public void RemoveObserver(string name, Action<Notice> handler)
    {
        List<Action<Notice>> handlers;
        if (_observers.TryGetValue(name, out handlers))
        {
            handlers.Remove(handler);
        }
    }

    /// <summary>
    /// Calls every observer of name, in the order they were added; observers added or removed
    /// while it runs take effect from the next post.
    /// </summary>
    public void PostNotification(string name, object body = null)
    {
        List<Action<Notice>> handlers;
        if (!_observers.TryGetValue(name, out handlers))
        {
            return;
        }
        Notice notice = new Notice(name, body);
        foreach (Action<Notice> handler in handlers.ToArray())
        {
            handler(notice);
        }
    }

    /// <summary>
    /// Drops every observer (the view models of a game that restarts).
    /// </summary>
    public void RemoveAllObservers()
    {
        _observers.Clear();
    }
}
