/*
 * Adapts the story header for an arena step screen, with the map button and stamina hidden and the
 * back button opening the arena main view.
 */
using UnityEngine;
using DG.Tweening;

public class ArenaStepTopView : StoryHeadView
{

    public new const string UI_RES_NAME = "HeadPanel";

    public override void InitComponent()
    {
        base.InitComponent();
        _mapBtn.gameObject.SetActive(false);
        _bImage.gameObject.SetActive(false);
        _aImage.gameObject.SetActive(true);
        _bg_1.gameObject.SetActive(false);
        _bg_2.gameObject.SetActive(true);

        _staminaContainerObj.SetActive(false);
    }

    /// <summary>
    /// Unlike ArenaTopView, this refresh leaves out stamina, matching the hidden stamina container.
    /// </summary>
    protected override void RefreshTopView()
    {
        RefreshActorName();
        RefreshCrystal();
        RefreshArenaCount();
    }

    protected override void OnBackBtnClick(GameObject go)
    {
        Game.ViewManager.OpenArenaMainView();
    }
}
