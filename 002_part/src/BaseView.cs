using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base of every screen. A view is made once from its prefab (ViewManager), gets its UIComponents
/// and runs Init once; then each time it is added: AddListener, OnEnter (data is already set);
/// each time it is removed: OnExit, RemoveListener, Stop, OnExitComplete (the exit is immediate).
/// Subclasses declare their prefab name in a public const UI_RES_NAME.
/// </summary>
public class BaseView : Container
{
    /// <summary>
    /// What ShowView was given for this showing.
    /// </summary>
    public object data;

    /// <summary>
    /// Destroy the view when it is closed instead of keeping it for the next ShowView.
    /// </summary>
    public bool dispose;

    public ViewParams viewParams = new ViewParams();

    protected UIComponents uiComponents;

    private bool _initialized;

    public BaseView()
    {
    }

    /// <summary>
    /// Sorting order of the view's own canvas (added on first set), so it is drawn above views
    /// with a lower order.
    /// </summary>
    public int currentSortingOrder
    {
        get
        {
            Canvas canvas = GetComponent<Canvas>();
            return canvas != null && canvas.overrideSorting ? canvas.sortingOrder : 0;
        }
        set
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }
            canvas.overrideSorting = true;
            canvas.sortingOrder = value;
        }
    }

    /// <summary>
    /// Once per instance, before the first OnEnter.
    /// </summary>
    public virtual void Init()
    {
    }

    public virtual void AddListener()
    {
    }

    public virtual void RemoveListener()
    {
    }

    /// <summary>
    /// Every time the view is shown.
    /// </summary>
    public virtual void OnEnter()
    {
    }

    /// <summary>
    /// The view starts to leave.
    /// </summary>
    public virtual void OnExit()
    {
    }

    /// <summary>
    /// The view has left (after its exit transition).
    /// </summary>
    public virtual void OnExitComplete()
    {
    }

    /// <summary>
    /// Stops the view's timers, coroutines and animations when it goes away.
    /// </summary>
    public virtual void Stop()
    {
    }

    /// <summary>
    /// Tweens the view's alpha from its current value to startValue over duration seconds, then
    /// calls back.
    /// </summary>
    protected void Fade(float startValue, float duration, Action callback = null)
    {
        Tweener tween = GetCanvasGroup().DOFade(startValue, duration);
        if (callback != null)
        {
            tween.OnComplete(() => callback());
        }
    }

    /// <summary>
    /// Sets the view's alpha at once.
    /// </summary>
    protected void SetCanvasGroupAlpha(float alpha)
    {
        GetCanvasGroup().alpha = alpha;
    }

    protected override void Setup()
    {
        if (_initialized)
        {
            return;
        }
        _initialized = true;
        uiComponents = GetComponent<UIComponents>();
        Init();
    }

    protected override void OnAddedToParent()
    {
        Setup();
        AddListener();
        OnEnter();
    }

    protected override void OnRemovedFromParent()
    {
        OnExit();
        RemoveListener();
        Stop();
        OnExitComplete();
    }

    protected override void OnMovedToParent()
    {
        RemoveListener();
    }

    private CanvasGroup GetCanvasGroup()
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = gameObject.AddComponent<CanvasGroup>();
        }
        return group;
    }
}
