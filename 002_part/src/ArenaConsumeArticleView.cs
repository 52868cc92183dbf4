/*
 * Confirms spending a configured item or currency for an arena chance. The view data is the
 * exchange type, either EXCHANGE_BY_ARTICLE or EXCHANGE_BY_MONEY. Opening reads the actor's
 * current holding of the matching cost and shows the before and after amounts with its icon.
 * Confirming asks the arena view model to buy the chance and then fetches opponents. Only after
 * both callbacks does it close this dialog and open the arena choose view.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 竞技场使用荣耀徽章的提示界面
/// </summary>
public class ArenaConsumeArticleView : Dialog
{
    public const string UI_RES_NAME = "ArenaConsumeArticlePanel";

    private UIText _titleText;
    private UIText _contentText;
    private UIText _amountText;
    private UIButton _returnButton;
    private UIButton _useButton;
    private Image _consumeImage;

    private ArenaViewModel _viewModel;
    private int _currentAmount;
    /// <summary>
    /// Item cost and currency cost, both read from config once in InitComponent and reused on every
    /// opening.
    /// </summary>
    private ObjectValue<Article> _exchangeArticle;
    private Money _buyArenaMoney;
    private int _consumeAmount;
    private string _exchangeType;

    public const string EXCHANGE_BY_ARTICLE = "article";
    public const string EXCHANGE_BY_MONEY = "money";

    public override void Init()
    {
        base.Init();
        InitComponent();
        _viewModel = Game.ViewModelManager.arenaViewModel;
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("ARENA_TIPS_VIEW_03");
        _contentText = uiComponents.texts[1] as UIText;

        _exchangeArticle = ConfigValue.GetExchangeArenaCost();

        _buyArenaMoney = ConfigValue.GetBuyArenaCost();


        _amountText = uiComponents.texts[2] as UIText;
        _returnButton = uiComponents.buttons[0] as UIButton;
        _useButton = uiComponents.buttons[1] as UIButton;
        _returnButton.buttonText.text = Game.LOC_TEXT("BTN_04");
        _useButton.buttonText.text = Game.LOC_TEXT("BTN_39");
        _consumeImage = uiComponents.images[0];
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _exchangeType = (string)data;
        if(_exchangeType == EXCHANGE_BY_ARTICLE)
        {
            // Article path: looks up the actor's own stack of the configured cost item; the
            // current amount is the stack size and the cost is the configured value.
            var article = GameData.actor.GetActorArticle(_exchangeArticle.obj.id);
            _contentText.text = Game.LOC_TEXT("ARENA_TIPS_VIEW_04", article.article.name);
            _currentAmount = article.amount;
            _consumeAmount = _exchangeArticle.value;
            UIUtils.SetSprite(_consumeImage, article.article.resource.icon1);
        }
        else if(_exchangeType == EXCHANGE_BY_MONEY)
        {
            // Money path: reads the actor's balance in the configured currency; both the balance
            // and the cost are cast to int.
            var money = GameData.actor.money[_buyArenaMoney.currency.id];
            _contentText.text = Game.LOC_TEXT("ARENA_TIPS_VIEW_04", money.currency.name);
            _currentAmount = (int)money.amount;
            _consumeAmount = (int)_buyArenaMoney.amount;
            UIUtils.SetSprite(_consumeImage, money.currency.resource.icon1);
        }
        // Shows holding → holding minus cost; e.g. 5 badges with a cost of 1 display 5 → 4. For
        // any other exchange type, the two amounts keep their values from the previous opening.
        _amountText.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFC51DFF> → {1}</color>", _currentAmount, _currentAmount - _consumeAmount);
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void AddListener()
    {
        base.AddListener();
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
        Close();
    }

    private void OnClickUseButton(GameObject go)
    {
        // Close and the switch to the choose view happen only inside the nested callbacks, after
        // the purchase and the opponent refresh have both called back.
        _viewModel.BuyArenaChance(_exchangeType, () =>
        {
            _viewModel.GetArenaOpponents(() =>
            {
                Close();
                Game.ViewManager.OpenArenaChooseView();
            });
        });
    }
}
