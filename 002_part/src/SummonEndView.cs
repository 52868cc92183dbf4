/*
 * Dialog shown when a summon session ends; data must be the focus id as a boxed int. The end
 * button closes the dialog and ends the summon through the view model. It then loads the summon
 * records if they are not cached, clears every view and shows the main summon view. The continue
 * button only closes the dialog.
 */
using UnityEngine;

public class SummonEndView : Dialog
{
    public const string UI_RES_NAME = "SummonEndPanel";

    private UIText _titleText;
    private UIText _endDescriptionText;

    private UIButton _endButton;
    private UIButton _continueButton;

    private int _summonFocusId;

    private SummonViewModel _viewModel;

    public override void Init()
    {
        base.Init();
        InitComponent();
        _viewModel = Game.ViewModelManager.summonViewModel;
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("SUMMON_VIEW_12");

        _endDescriptionText = uiComponents.texts[1] as UIText;
        _endDescriptionText.text = Game.LOC_TEXT_N("SUMMON_VIEW_13", 5);

        _endButton = uiComponents.buttons[0] as UIButton;
        _continueButton = uiComponents.buttons[1] as UIButton;
        _endButton.buttonText.text = Game.LOC_TEXT("BTN_16");
        _continueButton.buttonText.text = Game.LOC_TEXT("BTN_17");
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Unboxing cast: data that is not a boxed int throws InvalidCastException.
        _summonFocusId = (int)data;
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_endButton).onClick = OnClickEnd;
        UIEventTrigger.Get(_continueButton).onClick = OnClickSummonButton;
        Game.SoundManager.Binder.BindGameObjectClickSound(_endButton.gameObject, "audio_fd_button_cancel");
    }

    private void OnClickEnd(GameObject go)
    {
        Close(null);
        _viewModel.EndSummon(_summonFocusId, () =>
        {
            // Cached records open the main view at once; otherwise they are fetched first, with
            // OpenMainSummonView as the callback.
            if (_viewModel.actorSummonRecords != null)
            {
                OpenMainSummonView();
            }
            else
            {
                _viewModel.GetActorSummonRecords(OpenMainSummonView);
            }
        });
    }

    private void OpenMainSummonView()
    {
        // Every open view is removed and the summon views unloaded before the main summon view is
        // shown.
        Game.ViewManager.RemoveAllView(null);
        Game.ViewManager.UnloadSummonViews();
        Game.ViewManager.ShowView<MainSummonView>(null, false, true);
    }

    private void OnClickSummonButton(GameObject go)
    {
        Close(null);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_endButton).onClick = null;
        UIEventTrigger.Get(_continueButton).onClick = null;
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
