using System;
using System.Collections.Generic;

/// <summary>
/// Runs steps one after another: a step added while another runs waits until that one calls Over.
/// </summary>
public class QueueAction
{
    private static QueueAction _instance;

    private readonly Queue<Action> _steps = new Queue<Action>();
    private bool _running;

    public static QueueAction Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new QueueAction();
            }
            return _instance;
        }
    }

    public void Add(Action step)
    {
        _steps.Enqueue(step);
        if (!_running)
        {
            Next();
        }
    }

    /// <summary>
    /// The current step has finished: the next one starts.
    /// </summary>
    public void Over()
    {
        _running = false;
        Next();
    }

    /// <summary>
    /// Forgets the queued steps (a game that restarts).
    /// </summary>
    public void Clear()
    {
        _steps.Clear();
        _running = false;
    }

    private void Next()
    {
        if (_steps.Count == 0)
        {
            return;
        }
        _running = true;
        _steps.Dequeue()();
    }
}
