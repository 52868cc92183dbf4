
/// <summary>
/// 竞技场挑战确认界面
/// </summary>
public class ArenaChallengeConfirmView : Dialog
{
    public const string UI_RES_NAME = "ArenaChallengeConfirmPanel";

    private UIText _titleText;
    private UIText _playerNameText;
    private UIText _diffText;
    private UIText _desText;
    private UIText _pointText;

    private UIButton _returnBtn;
    private UIButton _attackBtn;

    /// <summary>
    /// The opponent chosen in ArenaChooseView, received as view data; it supplies the labels and is
    /// passed on when combat starts.
    /// </summary>
    private ArenaOpponentVO _arenaOpponentVO;

    private ArenaViewModel _viewModel;

    /// <summary>
    /// Looked up from the opponent's actorId when the view opens and handed to StartArenaCombat
    /// together with the opponent.
    /// </summary>
    private ArenaActor _arenaActor;

    public override void Init()
    {
        base.Init();
        InitComponent();

        _viewModel = Game.ViewModelManager.arenaViewModel;
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0] as UIText;
        _playerNameText = uiComponents.texts[1] as UIText;
        _diffText = uiComponents.texts[2] as UIText;
        _desText = uiComponents.texts[3] as UIText;
        _pointText = uiComponents.texts[4] as UIText;
        _attackBtn = uiComponents.buttons[0] as UIButton;
        _attackBtn.buttonText.text = Game.LOC_TEXT("BTN_37");
        _returnBtn = uiComponents.buttons[1] as UIButton;
        _returnBtn.buttonText.text = Game.LOC_TEXT("BTN_04");
        _titleText.text = Game.LOC_TEXT("ARENA_CHOOSE_VIEW_04");
        _desText.text = Game.LOC_TEXT("ARENA_CHOOSE_VIEW_03");
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _arenaOpponentVO = data as ArenaOpponentVO;
        Refresh();
        // Runs after Refresh, since the labels need only the opponent data; the actor lookup is
        // used only by the attack button.
        _arenaActor = _viewModel.GetArenaActorById(_arenaOpponentVO.actorId);
    }

    private void Refresh()
    {
        _playerNameText.text = _arenaOpponentVO.firstHeroName;
        // diff 0, 1 and 2 each insert a different localized word into the ARENA_CHOOSE_VIEW_02
        // line; any other value leaves the text from the previous opening.
        if (_arenaOpponentVO.diff == 0)
        {
            _diffText.text = Game.LOC_TEXT("ARENA_CHOOSE_VIEW_02", Game.LOC_TEXT("ARENA_CHOOSE_VIEW_05"));
        }
        else if (_arenaOpponentVO.diff == 1)
        {
            _diffText.text = Game.LOC_TEXT("ARENA_CHOOSE_VIEW_02", Game.LOC_TEXT("ARENA_CHOOSE_VIEW_06"));
        }
        else if (_arenaOpponentVO.diff == 2)
        {
            _diffText.text = Game.LOC_TEXT("ARENA_CHOOSE_VIEW_02", Game.LOC_TEXT("ARENA_CHOOSE_VIEW_07"));
        }
        _pointText.text = _arenaOpponentVO.scoreRange;
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_returnBtn).onClick = OnClickReturn;
        UIEventTrigger.Get(_attackBtn).onClick = OnClickAttack;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_returnBtn).onClick = null;
        UIEventTrigger.Get(_attackBtn).onClick = null;
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void OnClickReturn(UnityEngine.GameObject go)
    {
        Close();
    }

    private void OnClickAttack(UnityEngine.GameObject go)
    {
        // Closes the dialog first and starts combat 0.2 s later; the delayed call uses the actor
        // and opponent stored on this view.
        Close();
        Utils.SetTimeout(() =>
        {
            _viewModel.StartArenaCombat(_arenaActor, _arenaOpponentVO);
        }, 0.2f);
    }
}
