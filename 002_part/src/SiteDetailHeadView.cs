/*
 * Adapts the story header for a site detail screen by hiding the map and back buttons while
 * showing both images and the second background.
 */
using UnityEngine;

public class SiteDetailHeadView : StoryHeadView
{

    public new const string UI_RES_NAME = "HeadPanel";

    public override void InitComponent()
    {
        base.InitComponent();
        _mapBtn.gameObject.SetActive(false);
        _backBtn.gameObject.SetActive(false);
        _bImage.gameObject.SetActive(true);
        _aImage.gameObject.SetActive(true);
        _bg_1.gameObject.SetActive(false);
        _bg_2.gameObject.SetActive(true);
    }
}
