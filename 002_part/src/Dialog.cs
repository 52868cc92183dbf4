using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A pop-up view: a modal window unless its viewParams say otherwise (ViewManager puts the
/// ModalLayer right behind the last modal dialog).
/// </summary>
public class Dialog : BaseView
{
    private const float EFFECT_SCALE = 0.8f;
    private const float EFFECT_DURATION = 0.2f;

    public Dialog()
    {
        viewParams.viewType = ViewType.MODAL_WINDOW;
    }

    public bool IsModal
    {
        get { return viewParams.viewType != ViewType.NORMAL; }
    }

    /// <summary>
    /// Closes this dialog (type is not used by this default).
    /// </summary>
    public virtual void Close(string type = null)
    {
        Game.ViewManager.CloseView(this);
    }

    /// <summary>
    /// The dialog grows from a smaller size to its own.
    /// </summary>
    protected void PlayOpenEffect()
    {
        transform.localScale = Vector3.one * EFFECT_SCALE;
        transform.DOScale(1f, EFFECT_DURATION);
    }

    /// <summary>
    /// The dialog shrinks, then callback runs.
    /// </summary>
    protected void PlayCloseEffect(Action callback)
    {
        transform.DOScale(EFFECT_SCALE, EFFECT_DURATION).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }
}
