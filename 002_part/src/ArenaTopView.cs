/*
 * Adapts the story header for the arena screen by hiding the map button, showing only the first
 * image and switching to the second background.
 */
using UnityEngine;
using DG.Tweening;

public class ArenaTopView : StoryHeadView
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
    }

    /// <summary>
    /// Also refreshes stamina, unlike the arena step header.
    /// </summary>
    protected override void RefreshTopView()
    {
        RefreshActorName();
        RefreshStamina();
        RefreshCrystal();
        RefreshArenaCount();
    }
}
