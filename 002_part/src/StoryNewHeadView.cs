/*
 * Story top bar that hides the map button and keeps a world id taken from the view's data, so the
 * back button returns to that world on the world map.
 */
using UnityEngine.UI;
using System;

public class StoryNewHeadView : StoryHeadView
{
    public new const string UI_RES_NAME = "HeadPanel";

    int _worldId = 0;


    public override void InitComponent()
    {
        base.InitComponent();
        _mapBtn.gameObject.SetActive(false);
        _bImage.gameObject.SetActive(false);
        _aImage.gameObject.SetActive(true);
        _bg_1.gameObject.SetActive(false);
        _bg_2.gameObject.SetActive(true);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // data must hold a boxed int, otherwise this cast throws.
        _worldId = (int)data;
    }

    protected override void OnBackBtnClick(UnityEngine.GameObject go)
    {
        Game.ViewManager.OpenWorldMapView(new Tuple<int, int>(_worldId, -1));
    }


}
