/*
 * Asks for confirmation before leaving an arena duel match. The return button only closes the
 * dialog. The quit button asks ArenaViewModel to abort the match, and once that call reports back
 * it closes the dialog and opens the arena main view.
 */
using UnityEngine;
using UnityEngine.UI;


public class ArenaQuitView : Dialog 
{
    public const string UI_RES_NAME = "ArenaQuitPanel";
    private UIText _titleText;
    private UIText _endDescriptionText;
    private UIButton _returnButton;
    private UIButton _quitButton;
    private ArenaViewModel _viewModel;

    public ArenaQuitView()
    {

    }

    public override void Init()
    {
        base.Init();
        InitComponent();
        // The view model is needed only by the quit click, so fetching it after InitComponent is
        // enough.
        _viewModel = Game.ViewModelManager.arenaViewModel;
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0] as UIText;
        _endDescriptionText = uiComponents.texts[1] as UIText;
        _returnButton = uiComponents.buttons[0] as UIButton;
        _quitButton = uiComponents.buttons[1] as UIButton;
        _returnButton.buttonText.text = Game.LOC_TEXT("BTN_04");
        _quitButton.buttonText.text = Game.LOC_TEXT("BTN_38");
        _quitButton = uiComponents.buttons[1] as UIButton;
        _titleText.text = Game.LOC_TEXT("ARENA_TIPS_VIEW_01");
        _endDescriptionText.text = Game.LOC_TEXT_N("ARENA_TIPS_VIEW_02");
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }
    public override void OnExit()
    {
        base.OnExit();
    }
    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_returnButton).onClick = OnClickReturnBtn;
        UIEventTrigger.Get(_quitButton).onClick = OnClickQuitBtn;
    }
    public override void RemoveListener()
    {
        base.RemoveListener();
    }

    private void OnClickReturnBtn(GameObject go)
    {
        Close();
    }

    private void OnClickQuitBtn(GameObject go)
    {
        // Close and the main view run only inside the abort callback, so the dialog stays open
        // until the abort reports back.
        _viewModel.AbortDuelMatch(delegate() 
        {
            Close();
            Game.ViewManager.OpenArenaMainView();
        });
    }
}
