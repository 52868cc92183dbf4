/*
 * Confirmation dialog for a focused summon. OnEnter takes a SummonFocusVO, shows either the free
 * first-summon block or the currency block, and previews the balance for the first configured
 * summon cost. Pressing summon checks barracks space, then either starts a new summon through the
 * view model or resumes an unfinished local one, and closes this dialog once the summon view
 * opens. _isCanClick blocks repeated presses until OnExit resets it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SummonConfirmView : Dialog
{
    public const string UI_RES_NAME = "SummonConfirmPanel";

    private UIText _titleText;
    private UIText _freeTitleText;
    private UIText _costText;
    private UIText _firstFreeText;

    private UIButton _returnButton;
    private UIButton _summonButton;
    private Image _currencyImage;
    private GameObject _useCurrency;
    private GameObject _freeObj;


    private SummonFocusVO _summonFocusVO;

    private SummonViewModel _viewModel;


    private bool _isCanClick = true;

    public override void Init()
    {
        base.Init();
        InitComponent();
        _viewModel = Game.ViewModelManager.summonViewModel;
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0] as UIText;
        _costText = uiComponents.texts[1] as UIText;
        _freeTitleText = uiComponents.texts[2] as UIText;
        _firstFreeText = uiComponents.texts[3] as UIText;
        _returnButton = uiComponents.buttons[0] as UIButton;
        _summonButton = uiComponents.buttons[1] as UIButton;
        _currencyImage = uiComponents.images[0];
        _useCurrency = uiComponents.objs[0];
        _freeObj = uiComponents.objs[1];

        _freeTitleText.text = Game.LOC_TEXT("MAIN_SUMMON_VIEW_03");

        _returnButton.buttonText.text = Game.LOC_TEXT("BTN_04");
        _summonButton.buttonText.text = Game.LOC_TEXT("BTN_15");
        _firstFreeText.text = Game.LOC_TEXT("MAIN_SUMMON_VIEW_04");
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // With the as cast, data of any other type gives null, and the next line then throws.
        _summonFocusVO = data as SummonFocusVO;
        _freeObj.gameObject.SetActive(_summonFocusVO.isFirstSummon);
        _useCurrency.gameObject.SetActive(!_summonFocusVO.isFirstSummon);
        RefreshCurrency();
    }

    private void RefreshCurrency()
    {
        var costs = ConfigValue.GetSummonCost();
        // Only the first configured cost entry is used for the icon, title and preview.
        var cost = costs[0];
        UIUtils.SetSprite(_currencyImage, cost.currency.resource.icon1);

        var amount = GameData.actor.GetMoney(cost.currency.id);

        _titleText.text = Game.LOC_TEXT("MAIN_SUMMON_VIEW_02", cost.currency.name);

        // A balance of 300 and a cost of 100 show "300 → 200". The result is not clamped, so a
        // balance below the cost shows a negative number.
        _costText.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFC51DFF> → {1}</color>", amount,
            amount - cost.amount);
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_returnButton).onClick = OnClickReturn;
        UIEventTrigger.Get(_summonButton).onClick = OnClickSummonButton;
        Game.SoundManager.Binder.BindGameObjectClickSound(_returnButton.gameObject, "audio_fd_button_cancel");
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_returnButton).onClick = null;
        UIEventTrigger.Get(_summonButton).onClick = null;
    }

    public override void OnExit()
    {
        base.OnExit();
        _isCanClick = true;
    }

    private void OnClickReturn(GameObject go)
    {
        Close(null);
    }

    private void OnClickSummonButton(GameObject go)
    {
        if (!_isCanClick)
        {
            return;
        }
        _isCanClick = false;
        // When the barracks are full, the dialog closes and an alert is shown; _isCanClick stays
        // false until OnExit runs.
        if (GameData.actor.heroes.Count >= GameData.actor.barrackSize)
        {
            Close(null);
            var view = Game.ViewManager.ShowView<AlertView>(null, false, true);
            view.SetContent(Game.LOC_TEXT("SUMMON_VIEW_19"))
                .SetBlueLabel(Game.LOC_TEXT("BTN_01"));
            return;
        }

        var localSummon = LocalSummon.GetLocalSummon();

        // With no local summon record, or one that has ended, a new summon starts through the view
        // model; otherwise the summon view opens directly and continues the unfinished one.
        if (localSummon == null || localSummon.isEndSummon)
        {
            _viewModel.StartSummon(_summonFocusVO.focusId, delegate
            {
                Game.ViewManager.OpenSummonView(true, () => { Close(null); });
            });
        }
        else
        {
            Game.ViewManager.OpenSummonView(true, () => { Close(null); });
        }
    }
}
