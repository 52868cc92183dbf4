/*
 * Shows a confirm-only dialog whose title and message are set once in Init, and the confirm button
 * closes it. ArenaMainView opens it when the tier is clicked while the status is NOT_IN.
 */
using UnityEngine;
using UnityEngine.UI;
using SRF;

public class ArenaNoStepTipsView : Dialog
{
    public const string UI_RES_NAME = "ArenaNoStepTipsPanel";

    private UIText _titleText;
    private UIText _contentText;
    private UIButton _confirmBtn;

    public ArenaNoStepTipsView()
    {

    }

    public override void Init()
    {
        base.Init();
        _titleText = uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_014");
        _contentText = uiComponents.texts[1] as UIText;
        _contentText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_015");
        _confirmBtn = uiComponents.buttons[0] as UIButton;
        _confirmBtn.buttonText.text = Game.LOC_TEXT("BTN_01");
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }
    public override void AddListener()
    {
        base.AddListener();
        // Only the confirm button gets a handler, and its click simply closes the dialog.
        UIEventTrigger.Get(_confirmBtn).onClick = OnClickConfirm;
    }
    public override void RemoveListener()
    {
        base.RemoveListener();
    }
    public override void OnExit()
    {
        base.OnExit();
    }

    private void OnClickConfirm(GameObject go)
    {
        Close();
    }
}
