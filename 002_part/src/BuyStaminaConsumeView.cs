/*
 * A confirmation dialog for refilling stamina by spending either an item or a currency, chosen by
 * an exchange-type string passed when it opens. OnEnter reads that type, plus an optional combat
 * context, from the view's data, and shows the player's current amount next to the amount left
 * after paying. The use button hands the exchange or purchase to the main-top view model. In money
 * mode it first checks the balance and, if it is short, swaps this dialog for an alert that leads
 * to the shop. After a successful exchange or purchase, a success alert can restart the site
 * combat that was passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyStaminaConsumeView : Dialog
{
    public const string UI_RES_NAME = "BuyStaminaConsumePanel";
    private UIText _contentText;
    private UIText _amountText;
    private UIButton _returnButton;
    private UIButton _useButton;
    private Image _consumeImage;
    /// <summary>
    /// Player's current holding of the item or currency; it is the left side of the amount line.
    /// </summary>
    private int _currentAmount;

    /// <summary>
    /// Item and count read from config once in Init. Its obj.id is used in both modes, because the
    /// item's name appears in both prompt texts.
    /// </summary>
    private ObjectValue<Article> _exchangeArticle;
    private Money _buyStaminaMoney;
    private int _consumeAmount;
    /// <summary>
    /// Compared against the two constants below. Any other value leaves the prompt and icon
    /// unchanged.
    /// </summary>
    private string _exchangeType;
    public const string EXCHANGE_BY_ARTICLE = "article";
    public const string EXCHANGE_BY_MONEY = "money";

    private MainTopViewModel _viewModel;

    private SiteDetailVO _siteDetailVO;
    private CombatForm _form;
    private CombatEnemyForm _enemyForm;

    public BuyStaminaConsumeView()
    {
    }

    public override void Init()
    {
        base.Init();
        InitComponent();
        _viewModel = Game.ViewModelManager.mainTopViewModel;
    }

    private void InitComponent()
    {
        _contentText = uiComponents.texts[0] as UIText;
        _exchangeArticle = ConfigValue.GetExchangeStaminaCost();
        _buyStaminaMoney = ConfigValue.GetStaminaCost();
        _amountText = uiComponents.texts[1] as UIText;
        _returnButton = uiComponents.buttons[0] as UIButton;
        _useButton = uiComponents.buttons[1] as UIButton;
        _returnButton.buttonText.text = Game.LOC_TEXT("BTN_04");
        _useButton.buttonText.text = Game.LOC_TEXT("BTN_39");
        _consumeImage = uiComponents.images[0];
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Combat entry passes {type, SiteDetailVO, CombatForm, CombatEnemyForm}. Other callers
        // pass only the type string.
        if (data is object[])
        {
            object[] data = (object[])this.data;
            _exchangeType = data[0] as string;
            _siteDetailVO = data[1] as SiteDetailVO;
            _form = data[2] as CombatForm;
            _enemyForm = data[3] as CombatEnemyForm;
        }
        else
        {
            // A non-string, non-array data value throws InvalidCastException here.
            _exchangeType = (string)data;
            // Cleared so that combat context from an earlier opening cannot reach the success
            // callback.
            _siteDetailVO = null;
            _form = null;
            _enemyForm = null;
        }
        // A null result means the player holds none of the item, which is read as 0 below.
        ActorArticle actorArticle = GameData.actor.GetActorArticle(_exchangeArticle.obj.id);
        Article article = DataHelper.GetArticle(_exchangeArticle.obj.id);
        if (_exchangeType == EXCHANGE_BY_ARTICLE)
        {
            _contentText.text = Game.LOC_TEXT("TIPS_STAMINA_VIEW_04", article.name, _viewModel.GetMaxStamina());
            if (actorArticle == null)
            {
                _currentAmount = 0;
            }
            else
            {
                _currentAmount = actorArticle.amount;
            }
            _consumeAmount = _exchangeArticle.value;
            UIUtils.SetSprite(_consumeImage, article.resource.icon1);
        }
        else if (_exchangeType == EXCHANGE_BY_MONEY)
        {
            // Balance is looked up by the currency id of the configured stamina price.
            Money money = GameData.actor.money[_buyStaminaMoney.currency.id];
            _contentText.text = Game.LOC_TEXT("TIPS_STAMINA_VIEW_05", article.name, money.currency.name, _viewModel.GetMaxStamina());
            _currentAmount = (int)money.amount;
            _consumeAmount = (int)_buyStaminaMoney.amount;
            UIUtils.SetSprite(_consumeImage, money.currency.resource.icon1);
        }
        // Example: holding 5 and paying 1 shows "5 → 4", with the current value in white and the
        // result in gold.
        _amountText.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFC51DFF> → {1}</color>", _currentAmount, _currentAmount - _consumeAmount);
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void AddListener()
    {
        base.AddListener();
        // Assigned with "=", so calling this again replaces the handler instead of stacking a
        // second one.
        UIEventTrigger.Get(_returnButton).onClick = OnClickReturnButton;
        UIEventTrigger.Get(_useButton).onClick = OnClickUseButton;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_returnButton).onClick = null;
        UIEventTrigger.Get(_useButton).onClick = null;
    }

    private void OnClickReturnButton(GameObject go)
    {
        Close(null);
    }

    private void OnClickUseButton(GameObject go)
    {
        // Article mode does no local stock check here; the view model decides.
        if (_exchangeType == EXCHANGE_BY_ARTICLE)
        {
            _viewModel.ExchangeStaminaByArticle(() => ExchangeOrBuyStaminaCallback());
        }
        else if (_exchangeType == EXCHANGE_BY_MONEY)
        {
            // The price is read from config again at click time, not taken from _buyStaminaMoney.
            Money money = ConfigValue.GetStaminaCost();
            long playerMoney = GameData.actor.GetMoney(money.currency.id);
            // Example: price 50 and balance 30 closes this dialog and offers the shop instead of
            // buying.
            if (money.amount > playerMoney)
            {
                Close(null);
                AlertView alertView = Game.ViewManager.ShowView<AlertView>(null, false, true);
                alertView.SetContent(Game.LOC_TEXT_N("TIPS_STAMINA_VIEW_06", money.currency.name)).SetRedLabel(Game.LOC_TEXT("BTN_02")).SetBlueLabel(Game.LOC_TEXT_N("BTN_55")).SetBlueBtnHandler(() => {
                    Game.ViewManager.OpenShopView();
                });
            }
            else
            {
                _viewModel.BuyStamina(() => ExchangeOrBuyStaminaCallback());
            }
        }
    }

    private void ExchangeOrBuyStaminaCallback()
    {
        // Closes before the success alert is shown, so the two dialogs never stack.
        Close(null);
        AlertView alertView = Game.ViewManager.ShowView<AlertView>(null, false, true);
        alertView.SetContent(Game.LOC_TEXT("TIPS_STAMINA_VIEW_07")).SetBlueLabel(Game.LOC_TEXT("BTN_01")).SetBlueBtnHandler(() => {
            // Combat restarts only when the dialog was opened with a site; otherwise the button
            // does nothing more.
            if (_siteDetailVO != null)
            {
                Game.ViewModelManager.siteDetailViewModel.StartSiteCombat(_siteDetailVO, _form, _enemyForm);
            }
        });
    }
}
