using UnityEngine;

/// <summary>
/// Shown at start-up or from the summon button while a summon round is still open: the round
/// must be finished first, so its only button goes back into SummonView for that round.
/// data is the focus id of the open round.
/// uiComponents: texts[0] title, texts[1] content, buttons[0] continue.
/// </summary>
public class SummonTipsView : Dialog
{
    public const string UI_RES_NAME = "SummonTipsPanel";

    private UIText _titleText;
    private UIText _contentText;
    private UIButton _continueButton;

    public override void Init()
    {
        base.Init();
        _titleText = uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("SUMMON_VIEW_01");
        _contentText = uiComponents.texts[1] as UIText;
        _contentText.text = Game.LOC_TEXT("SUMMON_VIEW_02");
        _continueButton = uiComponents.buttons[0] as UIButton;
        _continueButton.buttonText.text = Game.LOC_TEXT("BTN_17");
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_continueButton).onClick = OnClickContinue;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_continueButton).onClick = null;
    }

    private void OnClickContinue(GameObject go)
    {
        // Everything behind (the start-up CheckView or the current screen) goes; the round
        // continues where it stopped.
        Game.ViewManager.RemoveAllView();
        Game.ViewManager.OpenSummonView(false, null);
    }
}
