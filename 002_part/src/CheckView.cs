/*
 * A plain full-screen view that fades in and loads its background sprite on enter, then releases
 * that sprite on exit.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class CheckView : BaseView
{
    public const string UI_RES_NAME = "CheckPanel";
    private Image _background;

    public CheckView()
    {

    }

    public override void Init()
    {
        base.Init();
        _background = uiComponents.images[0];
    }


    public override void OnEnter()
    {
        base.OnEnter();
        Fade(1, 0.5f, null);
        UIUtils.SetOnceSprite(_background,"bg_09");
    }

    public override void OnExit()
    {
        base.OnExit();
        UIUtils.SetLucidSprite(_background);
    }
}
