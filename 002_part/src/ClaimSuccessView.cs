/*
 * Confirmation dialog that fills its title and confirm button with localized text when initialized
 * and closes itself when confirm is clicked; it reads no view data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClaimSuccessView:Dialog
{
    public const string UI_RES_NAME = "TaskClaimSuccessPanel";

    private UIText _titleText;
    private UIButton _confirmButton;

    public override void Init()
    {
        base.Init();
        InitComponent();
    }

    private void InitComponent()
    {
        _titleText = this.uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("TASK_VIEW_08");

        _confirmButton = this.uiComponents.buttons[0] as UIButton;
        _confirmButton.buttonText.text = Game.LOC_TEXT("BTN_01");
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_confirmButton).onClick = OnClickConfirmButton;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_confirmButton).onClick = null;
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    /// <summary>
    /// Bound in AddListener and cleared again in RemoveListener.
    /// </summary>
    private void OnClickConfirmButton(GameObject go)
    {
        Close();
    }
}
