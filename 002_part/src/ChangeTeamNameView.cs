/*
 * A dialog that renames the team whose serial number is passed as data. Every change to the input
 * strips surrogate characters and line breaks, then enables the confirm button or greys it out
 * depending on whether any non-blank text remains. Confirm sends the name to the main-hero view
 * model and closes once its callback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class ChangeTeamNameView : Dialog
{
    public const string UI_RES_NAME = "ChangeTeamNamePanel";
    private UIButton _cancelButton;
    private UIButton _confirmButton;
    private UIText _titleText;
    private UIText _describeText;
    private UIText _inputTipsText;
    private InputField _inputField;

    private MainHeroViewModel _viewModel;

    private int _teamSn;
    private string _changeName;

    /// <summary>
    /// Applied to the input field in Init, capping names at 12 characters.
    /// </summary>
    private const int CHANGE_TEAM_CHARACTER_LIMIT = 12;

    /// <summary>
    /// Tracks whether confirm is currently enabled, so the un-grey step runs only on a change from
    /// disabled.
    /// </summary>
    private bool _canClick;

    public ChangeTeamNameView()
    {
    }

    public override void Init()
    {
        base.Init();
        InitComponent();
        _viewModel = Game.ViewModelManager.mainHeroViewModel;
        _inputField.characterLimit = CHANGE_TEAM_CHARACTER_LIMIT;
        // Added once in Init rather than in AddListener, so it stays active across openings.
        _inputField.onValueChanged.AddListener(delegate (string a) { this.ValueChangeCheck(); });
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("CHANGE_TEAM_NAME_VIEW_01");
        _describeText = uiComponents.texts[1] as UIText;
        _describeText.text = Game.LOC_TEXT_N("CHANGE_TEAM_NAME_VIEW_03");
        _confirmButton = uiComponents.buttons[0] as UIButton;
        _confirmButton.buttonText.text = Game.LOC_TEXT("BTN_12");
        _cancelButton = uiComponents.buttons[1] as UIButton;
        _cancelButton.buttonText.text = Game.LOC_TEXT("BTN_04");
        _inputField = uiComponents.inputs[0];
        _inputTipsText = uiComponents.texts[2] as UIText;
        _inputTipsText.text = Game.LOC_TEXT("CHANGE_TEAM_NAME_VIEW_02");
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Data must be a boxed int; any other value throws here.
        _teamSn = (int)data;
        _inputField.text = string.Empty;
        // Each opening starts with confirm disabled.
        _canClick = false;
        RefreshConfirmButton();
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_cancelButton).onClick = OnClickCancel;
        UIEventTrigger.Get(_confirmButton).onClick = OnClickConfirm;
        Game.SoundManager.Binder.BindGameObjectClickSound(_cancelButton.gameObject, "audio_fd_button_cancel");
    }

    private void OnClickCancel(GameObject go)
    {
        Close(null);
    }

    private void OnClickConfirm(GameObject go)
    {
        _changeName = _inputField.text;
        // Whitespace-only text is already blocked by the disabled trigger; the name is sent
        // untrimmed.
        if (!string.IsNullOrEmpty(_changeName))
        {
            _viewModel.ChangeTeamName(_teamSn, _changeName, () =>
            {
                Close(null);
            });
        }
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_cancelButton).onClick = null;
        UIEventTrigger.Get(_confirmButton).onClick = null;
    }

    private void ValueChangeCheck()
    {
        string rawStr = _inputField.text;
        // \p{Cs} matches both halves of any surrogate pair, so characters outside the Basic
        // Multilingual Plane, such as emoji, are removed completely.
        string regHighSurrogate = @"\p{Cs}";
        string afterHighSurrogateRegex = Regex.Replace(rawStr, regHighSurrogate, string.Empty);
        string newStr = afterHighSurrogateRegex.Replace("\r", string.Empty).Replace("\n", string.Empty);
        _inputField.text = newStr;
        string inputStr = _inputField.text;
        // Whitespace-only input counts as empty.
        if (inputStr.Trim() == string.Empty)
        {
            _canClick = false;
            RefreshConfirmButton();
        }
        else
        {
            if (!_canClick)
            {
                _canClick = true;
                RefreshConfirmButton();
            }
        }
    }

    private void RefreshConfirmButton()
    {
        if (_canClick)
        {
            // Enabling or disabling this trigger decides whether clicks reach OnClickConfirm; it
            // is touched only if present.
            if (_confirmButton.GetComponent<UIEventTrigger>() != null)
            {
                _confirmButton.GetComponent<UIEventTrigger>().enabled = true;
            }
            // The true argument includes inactive children, so every graphic is un-greyed.
            MaskableGraphic[] confirmMGArray = _confirmButton.GetComponentsInChildren<MaskableGraphic>(true);
            foreach (MaskableGraphic m in confirmMGArray)
            {
                UIUtils.UnGreyImage(m);
            }
        }
        else
        {
            if (_confirmButton.GetComponent<UIEventTrigger>() != null)
            {
                _confirmButton.GetComponent<UIEventTrigger>().enabled = false;
            }
            MaskableGraphic[] confirmMGArray = _confirmButton.GetComponentsInChildren<MaskableGraphic>(true);
            // The disabled state also resets the tip text and empties the input.
            _inputTipsText.text = Game.LOC_TEXT("CHANGE_TEAM_NAME_VIEW_02");
            _inputField.text = string.Empty;
            for (int i = 0; i < confirmMGArray.Length; i++) 
            {
                UIUtils.DarkImage(confirmMGArray[i]);
            }
        }
    }
}
