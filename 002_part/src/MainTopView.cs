/*
 * Shows the top bar: the actor id, stamina as text and as a slider, feather and crystal counts,
 * and which of four arena-chance images is lit. Every subscribed view-model event calls
 * RefreshTopView, which redraws these parts from GameData.actor and the view model. Clicks open a
 * stamina tip, a stamina purchase flow or the shop. Subclasses override InitComponent to bind
 * widgets from other prefabs, and they can narrow what is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainTopView : BaseView
{
    public const string UI_RES_NAME = "MainTopPanel";
    protected UIText _nameText;
    protected UIText _staminaText;
    protected UIText _featherCount;
    protected UIText _crystalCount;
    protected UIButton _staminaBtn;
    protected UIButton _crystalBtn;
    protected Slider _staminaProgress;
    protected Image _arena_0;
    protected Image _arena_1;
    protected Image _arena_2;
    protected Image _arena_3;
    protected GameObject _staminaContainerObj;
    protected GameObject _arenaCountObj;
    protected MainTopViewModel _viewModel;
    /// <summary>
    /// Field initializers run when the object is created, so both config values are read once per
    /// view instance and not on each refresh.
    /// </summary>
    protected int _maxStaminaValue = ConfigValue.GetMaxStamina();
    protected int _recover_stamina_point = ConfigValue.GetStaminaRecoverPoint();

    public override void Init()
    {
        base.Init();
        InitComponent();
        // _viewModel is assigned after InitComponent, so an InitComponent override cannot use it.
        _viewModel = Game.ViewModelManager.mainTopViewModel;
    }

    public virtual void InitComponent()
    {
        _staminaBtn = uiComponents.buttons[0] as UIButton;
        _crystalBtn = uiComponents.buttons[1] as UIButton;
        _nameText = uiComponents.texts[0] as UIText;
        _staminaText = uiComponents.texts[1] as UIText;
        _crystalCount = uiComponents.texts[2] as UIText;
        _featherCount = uiComponents.texts[3] as UIText;
        _arena_0 = uiComponents.images[0];
        _arena_1 = uiComponents.images[1];
        _arena_2 = uiComponents.images[2];
        _arena_3 = uiComponents.images[3];
        _staminaProgress = uiComponents.sliders[0];
        _staminaContainerObj = uiComponents.objs[0];
        _arenaCountObj = uiComponents.objs[1];
    }

    public override void OnEnter()
    {
        base.OnEnter();
        RefreshTopView();
    }

    public override void AddListener()
    {
        // All four events share one handler, so any change redraws the whole bar; each
        // subscription is removed again in RemoveListener.
        _viewModel.ChangeHandler += OnChangeHandler;
        _viewModel.MoneyChangeCallBack += OnChangeHandler;
        _viewModel.ArticleChangeCallBack += OnChangeHandler;
        _viewModel.ArenaDuelingChanceChangeCallBack += OnChangeHandler;
        UIEventTrigger.Get(_staminaBtn).onClick = BuyStamina;
        UIEventTrigger.Get(_crystalBtn).onClick = BuyCrystal;
        UIEventTrigger.Get(_staminaContainerObj).onClick = ShowStaminaTip;
    }

    public override void RemoveListener()
    {

        _viewModel.ChangeHandler -= OnChangeHandler;
        _viewModel.MoneyChangeCallBack -= OnChangeHandler;
        _viewModel.ArticleChangeCallBack -= OnChangeHandler;
        _viewModel.ArenaDuelingChanceChangeCallBack -= OnChangeHandler;
        UIEventTrigger.Get(_staminaBtn).onClick = null;
        UIEventTrigger.Get(_crystalBtn).onClick = null;
        UIEventTrigger.Get(_staminaContainerObj).onClick = null;

    }

    protected virtual void ShowStaminaTip(GameObject go)
    {
        TipsManager.TipsData tips_data = new TipsManager.TipsData();
        tips_data.trigger = _staminaContainerObj;
        // The first line shows current stamina from GameData.actor against the maximum cached at
        // construction.
        var line_1 = string.Format("{0}/{1}", GameData.actor.stamina.value, _maxStaminaValue);
        string line_2;
        //体力次数
        ActorTimeAttribute stamina = _viewModel.GetStamina();
        // Below the maximum, the second line shows the time left until stamina.absoluteTime as
        // mm:ss plus the recover point amount; for example, 90,000 ms left shows as 01:30. At or
        // above the maximum, a fixed text is shown instead.
        if (stamina.value < _viewModel.GetMaxStamina())
        {
            var minutesOnly = TimeUtil.Format(stamina.absoluteTime - TimeUtil.ServerMilliseconds, "mm:ss");
            line_2 = Game.LOC_TEXT("TIPS_STAMINA_VIEW_02", minutesOnly, _recover_stamina_point);
        }
        else
            line_2 = Game.LOC_TEXT("TIPS_STAMINA_VIEW_03");
        Tuple<string, string> datas = new Tuple<string, string>(line_1, line_2);
        tips_data.data = datas;
        tips_data.direction = TipsDirection.VERTICAL;
        tips_data.isShowClickObjBG = true;
        Game.TipsManager.ShowTips<TipsStaminaView>(tips_data);
    }
    /// <summary>
    /// 竞技场次数点击
    /// </summary>
    /// <param name="go"></param>
    protected virtual void BuyArena(GameObject go)
    {
        Log.Debug("购买竞技场徽章");
    }

    /// <summary>
    /// 水晶点击
    /// </summary>
    /// <param name="go"></param>
    protected virtual void BuyCrystal(GameObject go)
    {
        // A crystal click opens the shop directly.
        Game.ViewManager.OpenShopView();
    }

    /// <summary>
    /// 体力点击
    /// </summary>
    /// <param name="go"></param>
    protected virtual void BuyStamina(GameObject go)
    {
        // Checks run in this order: full stamina shows a notice; enough exchange articles open the
        // purchase view in "article" mode; enough of the cost currency opens it in "money" mode;
        // otherwise an alert offers the shop. When both articles and money would suffice, articles
        // take priority.
        ActorTimeAttribute stamina = _viewModel.GetStamina();
        int stamina_max = _viewModel.GetMaxStamina();
        if (stamina.value >= stamina_max)
        {
            AlertView alter_view = Game.ViewManager.ShowView<AlertView>();
            alter_view.SetContent(Game.LOC_TEXT("STAMIN_TIP_TEXT_01")).SetBlueLabel(Game.LOC_TEXT("BTN_01"));
        }
        else
        {
            ObjectValue<Article> exchange_stamina_cost = ConfigValue.GetExchangeStaminaCost();
            ActorArticle have_item = GameData.actor.GetActorArticle(exchange_stamina_cost.obj.id);
            // A missing article entry counts as holding none.
            if (have_item != null && have_item.amount >= exchange_stamina_cost.value)
            {
                Game.ViewManager.ShowView<BuyStaminaConsumeView>("article");
            }
            else
            {
                Money mondy_cost = ConfigValue.GetStaminaCost();
                long have_money = GameData.actor.GetMoney(mondy_cost.currency.id);
                if (have_money >= mondy_cost.amount)
                {
                     Game.ViewManager.ShowView<BuyStaminaConsumeView>("money");
                }
                else
                {
                    AlertView alertView = Game.ViewManager.ShowView<AlertView>();
                    alertView.SetContent(Game.LOC_TEXT_N("TIPS_STAMINA_VIEW_06", mondy_cost.currency.name)).SetRedLabel(Game.LOC_TEXT("BTN_02")).SetBlueLabel(Game.LOC_TEXT_N("BTN_55")).SetBlueBtnHandler(
                    () =>
                    {
                        Game.ViewManager.OpenShopView();
                    }
                    );
                }
            }
        }
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    protected virtual void RefreshTopView()
    {
        RefreshActorName();
        RefreshStamina();
        RefreshFeather();
        RefreshCrystal();
        RefreshArenaCount();
    }

    protected virtual void OnChangeHandler()
    {
        RefreshTopView();
    }

    protected virtual void RefreshActorName()
    {
        // The name label shows the actor's id.
        _nameText.text = GameData.actor.id.ToString();
    }

    protected virtual void RefreshStamina()
    {
        _staminaText.text = string.Format("{0}/{1}", GameData.actor.stamina.value, _maxStaminaValue);
        // maxValue is set before value, because the slider clamps value to its current range.
        _staminaProgress.maxValue = _maxStaminaValue;
        _staminaProgress.value = GameData.actor.stamina.value;
    }
    protected virtual void RefreshFeather()
    {
        ActorArticle actorAct = GameData.actor.GetActorArticle(GameConstant.ARTICLE_FEATHER);
        if (actorAct != null)
        {
            // "N0" adds group separators and no decimals; for example, 12345 becomes "12,345"
            // under an English culture.
            _featherCount.text = actorAct.amount.ToString("N0");
        }
        else
        {
            _featherCount.text = "0";
        }
    }

    protected virtual void RefreshCrystal()
    {
        // A null entry for the crystal currency is shown as "0".
        Money m = GameData.actor.money[GameConstant.CURRENCY_TYPE_CRYSTAL];
        if (m != null)
        {
            _crystalCount.text = m.amount.ToString("N0");
        }
        else
        {
            _crystalCount.text = "0";
        }
    }

    protected virtual void RefreshArenaCount()
    {
        int arena_count = _viewModel.GetArenaCount();
        // All four images are hidden first so that only the one for the current count shows. A
        // count outside 0 to 3 leaves all four hidden while the container stays visible.
        _arena_0.gameObject.SetActive(false);
        _arena_1.gameObject.SetActive(false);
        _arena_2.gameObject.SetActive(false);
        _arena_3.gameObject.SetActive(false);
        switch (arena_count)
        {
            case 0:
                _arena_0.gameObject.SetActive(true);
                break;
            case 1:
                _arena_1.gameObject.SetActive(true);
                break;
            case 2:
                _arena_2.gameObject.SetActive(true);
                break;
            case 3:
                _arena_3.gameObject.SetActive(true);
                break;
        }
        _arenaCountObj.gameObject.SetActive(true);
    }
}
