/*
 * Level-up effect panel variant that plays "ui_rarity_up" once, then closes the RarityUpEffectView
 * when the track completes.
 */
using System;using UnityEngine.UI;
using Spine.Unity;
using UnityEngine;

public class RarityUpEffectView : LevelUpEffectView
{
    public const string UI_RES_NAME = "LevelUpEffectPanel";
    
    protected override void PlayAnimation()
    {
        _sg.AnimationState.SetAnimation(0, "ui_rarity_up", false);
    }

    protected override void Close()
    {
        Game.ViewManager.CloseView<RarityUpEffectView>();
    }
}
