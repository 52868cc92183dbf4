/*
 * A dialog where the player types a redeem code and sends it through the game settings view model;
 * the reply's data opens the award view and this dialog closes. Init binds components and texts,
 * OnEnter clears the field on every open, and each edit runs through ValueChangeCheck so the text
 * stays on one line.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;


public class RedeemCodeView : Dialog
{
    public const string UI_RES_NAME = "RedeemCodePanel";

    private UIButton _cancelButton;
    private UIButton _confirmButton;
    private UIText _tipText;
    private UIText _inputTipsText;

    private InputField _inputField;

    private GameSettingViewModel _viewModel;

    public RedeemCodeView()
    {
    }


    public override void Init()
    {
        base.Init();
        InitComponent();
        InitLocText();
        _viewModel = Game.ViewModelManager.gameSettingViewModel;
        _inputField.onValueChanged.AddListener((a) =>
        {
            ValueChangeCheck();
        });
    }

    /// <summary>
    /// Slots are taken by position in uiComponents, so the prefab's order of texts, inputs and
    /// buttons must match these indexes.
    /// </summary>
    private void InitComponent()
    {
        _tipText = uiComponents.texts[0] as UIText;
        _inputField = uiComponents.inputs[0];
        _inputTipsText = uiComponents.texts[1] as UIText;
        _confirmButton = uiComponents.buttons[0] as UIButton;
        _cancelButton = uiComponents.buttons[1] as UIButton;
    }

    private void InitLocText()
    {
        _tipText.text = Game.LOC_TEXT("GAME_SET_TEXT_09");
        _inputTipsText.text = Game.LOC_TEXT("GAME_SET_TEXT_08");
        _confirmButton.buttonText.text = Game.LOC_TEXT("BTN_12");
        _cancelButton.buttonText.text = Game.LOC_TEXT("BTN_04");
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _inputField.text = string.Empty;
    }


    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_cancelButton).onClick = OnClickCancel;
        UIEventTrigger.Get(_confirmButton).onClick = OnClickConfirm;
    }

    private void OnClickCancel(GameObject go)
    {
        Close();
    }

    private void OnClickConfirm(GameObject go)
    {
        // Closing happens inside the callback, so the dialog stays open until the view model calls
        // back with the award data.
        var redeemCodeStr = _inputField.text;
        _viewModel.SendRedeemCodeRequest(redeemCodeStr, (vos) =>
       {
           Game.ViewManager.ShowView<RedeemCodeAwardView>(vos);
           Game.ViewManager.CloseView<RedeemCodeView>();
       });
    }
    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_cancelButton).onClick = null;
        UIEventTrigger.Get(_confirmButton).onClick = null;
    }

    private void ValueChangeCheck()
    {
        var originalStr = _inputField.text;
        // \p{Cs} matches single UTF-16 surrogate units, so both halves of any character outside
        // the Basic Multilingual Plane, such as an emoji, are dropped; with line breaks also
        // removed, "AB😀\nC" becomes "ABC". Writing back raises the change event again, but that
        // pass finds nothing left to remove.
        string withoutSurrogates = Regex.Replace(originalStr, @"\p{Cs}", "");
        var singleLine = withoutSurrogates.Replace("\r", "").Replace("\n", "");
        _inputField.text = singleLine;
    }
}
