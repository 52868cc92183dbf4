using UnityEngine;

/// <summary>
/// Top bar of the chain-challenge list; back returns to the main city (StoryHeadView's back).
/// uiComponents: the HeadPanel layout read by StoryHeadView.
/// </summary>
public class ChainChallengeTopView : StoryHeadView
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
}
