/*
 * Plays a one-shot Spine celebration on a panel and closes the panel when the animation finishes.
 * Init finds the SkeletonGraphic and AddListener hooks its Complete event. OnEnter lowers the
 * background music, plays a sound and starts the track; subclasses replace only PlayAnimation and
 * Close.
 */
using System;using UnityEngine.UI;
using Spine.Unity;
using UnityEngine;

public class LevelUpEffectView : BaseView
{
    public const string UI_RES_NAME = "LevelUpEffectPanel";
    
    protected SkeletonGraphic _sg;
    
    public override void Init()
    {
        base.Init();
        _sg = gameObject.GetComponentInChildren<SkeletonGraphic>();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Game.SoundManager.SetBGMVolume(0.1f);
        Game.SoundManager.PlaySound("audio_fd_level_up");

        PlayAnimation();
    }

    protected virtual void PlayAnimation()
    {
        _sg.AnimationState.SetAnimation(0, "ui_level_up", false);
    }
    
    /// <summary>
    /// Close is virtual so that each subclass closes its own view type instead of this base one.
    /// </summary>
    protected void OnAnimationCompleted(Spine.TrackEntry trackEntry)
    {
        Close();
    }
    
    public override void AddListener()
    {
        base.AddListener();
        _sg.AnimationState.Complete += OnAnimationCompleted;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        _sg.AnimationState.Complete -= OnAnimationCompleted;
    }

    protected virtual void Close()
    {
        Game.ViewManager.CloseView<LevelUpEffectView>();
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
