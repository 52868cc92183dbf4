/*
 * World-map top bar: it hides the map button and the second image and shows the first, and the
 * back button opens the main city.
 */
using UnityEngine;
using UnityEngine.UI;
public class WorldMapHeadView : StoryHeadView
{
    public new const string UI_RES_NAME = "HeadPanel";

    public override void InitComponent()
    {
        base.InitComponent();
        _mapBtn.gameObject.SetActive(false);
        _bImage.gameObject.SetActive(false);
        _aImage.gameObject.SetActive(true);
    }
    protected override void OnBackBtnClick(GameObject go)
    {
        Game.ViewManager.OpenMainCityView();
    }
    /// <summary>
    /// Left empty, so the hidden map button has no action in this view.
    /// </summary>
    protected override void OnMapBtnClick(GameObject go)
    {

    }


}
