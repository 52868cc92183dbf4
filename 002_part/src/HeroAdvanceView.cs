using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Advance tab of the hero screen: the hero picked in the list, its star now and after advancing,
/// and the two articles the advance costs (needed/owned). The advance button (handled by
/// MainHeroView) works only below the top star with enough of both articles.
/// uiComponents (panel): objs[0] hero slot (HeroHeadSlot), objs[1] cost group, texts[0] hint,
/// texts[1] star change, texts[2] first article amount, texts[3] second article amount,
/// images[0] first article icon, images[1] second article icon, buttons[0] advance, buttons[1] help.
/// </summary>
public class HeroAdvanceView : HeroBaseView
{
    public long actorHeroId;

    public HeroHeadVO currentVO;

    public UIButton advanceButton;

    private HeroHeadSlot _heroSlot;
    private GameObject _costObj;
    private UIText _hintText;
    private UIText _starText;
    private UIText _articleAmount1;
    private UIText _articleAmount2;
    private Image _articleIcon1;
    private Image _articleIcon2;
    private UIButton _helpButton;

    public HeroAdvanceView(UIComponents uiComponents) : base(uiComponents)
    {
        heroViewType = HeroViewType.advance;
        _heroSlot = uiComponents.objs[0].AddComponent<HeroHeadSlot>();
        _heroSlot.Initialize();
        _costObj = uiComponents.objs[1];
        _hintText = uiComponents.texts[0] as UIText;
        _starText = uiComponents.texts[1] as UIText;
        _articleAmount1 = uiComponents.texts[2] as UIText;
        _articleAmount2 = uiComponents.texts[3] as UIText;
        _articleIcon1 = uiComponents.images[0];
        _articleIcon2 = uiComponents.images[1];
        advanceButton = uiComponents.buttons[0] as UIButton;
        advanceButton.buttonText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_14");
        _helpButton = uiComponents.buttons[1] as UIButton;
        UIEventTrigger.Get(_helpButton).onClick = OnClickHelp;
    }

    /// <summary>
    /// 0 shows the empty state.
    /// </summary>
    public void RefreshAdvanceView(long actorHeroId)
    {
        this.actorHeroId = actorHeroId;
        ActorHero actorHero = actorHeroId == 0 ? null : GameData.actor.GetActorHero(actorHeroId);
        currentVO = actorHero == null ? null : HeroHeadVO.TransformActorHeroToHeroHeadVO(actorHero);
        _heroSlot.RefreshHeroHeadItem(currentVO, HeroHeadItem.SHOW_TYPE_STAR, 0);
        if (actorHero == null)
        {
            _hintText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_15");
            _costObj.SetActive(false);
            SetButtonEnabled(advanceButton, false);
            return;
        }
        if (actorHero.star >= GameConstant.HERO_MAX_STAR)
        {
            _hintText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_16");
            _costObj.SetActive(false);
            SetButtonEnabled(advanceButton, false);
            return;
        }
        _hintText.text = string.Empty;
        _costObj.SetActive(true);
        _starText.text = actorHero.star + " → " + (actorHero.star + 1);
        HeroAdvance advance = actorHero.GetHeroAdvance();
        bool enough = RefreshCost(advance.consumeArticles[0], _articleIcon1, _articleAmount1);
        enough = RefreshCost(advance.consumeArticles[1], _articleIcon2, _articleAmount2) && enough;
        SetButtonEnabled(advanceButton, enough);
    }

    /// <summary>
    /// Shows "needed/owned", the needed part red when too few are owned; true when enough.
    /// </summary>
    private static bool RefreshCost(ObjectValue<int> cost, Image icon, UIText amountText)
    {
        ActorArticle owned = GameData.actor.GetActorArticle(cost.obj);
        int amount = owned == null ? 0 : owned.amount;
        UIUtils.SetSprite(icon, DataHelper.GetArticle(cost.obj).resource.icon1);
        string color = amount >= cost.value ? "#FFC51DFF" : "#FF9076FF";
        amountText.text = string.Format("<color={0}>{1}</color>/<color=#FFFFFFFF>{2}</color>", color, cost.value, amount);
        return amount >= cost.value;
    }

    private void OnClickHelp(GameObject go)
    {
        Game.ViewManager.ShowView<HelpTipsView>(new Tuple<string, System.Action>(GameConstant.HELP_RARITYUP, null));
    }
}
