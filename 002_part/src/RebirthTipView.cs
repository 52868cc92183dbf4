using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks whether to spend the revive item on the fallen heroes (opened by CombatManager.Revive when
/// the item is held). data is the ArticleVO of the revive item. Blue revives through
/// CombatManager.PrepareReviveRole, red only closes.
/// uiComponents: buttons[0] cancel (red), buttons[1] revive (blue), texts[0] title, texts[1]
/// content, texts[2] amount held, images[0] item icon.
/// </summary>
public class RebirthTipView : SmallWindowView
{
    public new const string UI_RES_NAME = "RebirthTipPanel";

    private UIText _titleText;
    private UIText _contentText;
    private UIText _amountText;
    private Image _articleImage;

    protected override void InitComponent()
    {
        base.InitComponent();
        _titleText = uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("BTN_10");
        _contentText = uiComponents.texts[1] as UIText;
        _amountText = uiComponents.texts[2] as UIText;
        _articleImage = uiComponents.images[0];
        (_redBtn as UIButton).buttonText.text = Game.LOC_TEXT("BTN_04");
        (_blueBtn as UIButton).buttonText.text = Game.LOC_TEXT("BTN_03");
    }

    public override void OnEnter()
    {
        base.OnEnter();
        ArticleVO article = (ArticleVO)data;
        _contentText.text = Game.LOC_TEXT("BATTLE_TEXT_07", article.name);
        _amountText.text = "x" + article.amount;
        UIUtils.SetSprite(_articleImage, article.icon);
    }

    protected override void OnBlueButtonClicked(GameObject go)
    {
        Game.ViewManager.CloseView(this);
        CombatManager.GetInstance().PrepareReviveRole();
    }
}
