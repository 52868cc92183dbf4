/*
 * Panel for raising a hero's level with experience items. It shows current stats beside the stats
 * at a chosen target level, plus the item cost to get there. RefreshHeroUpgradeView sets the hero
 * and calls RefreshView, which picks the empty, max-level or normal state; the normal state clones
 * the hero and starts one level above the current one. Arrow clicks and long presses move
 * targetLevel and rerun RefreshConsumeArticleAmount, which recomputes the target stats, the cost
 * split between the hero's own item and the common jewel, and the button states. Widgets are bound
 * by index from the UIComponents given to the constructor.
 */
using UnityEngine;using System.Collections;using UnityEngine.UI;using System.Collections.Generic;
using DG.Tweening;

public class HeroUpgradeView : HeroBaseView
{
    private UIComponents _uiComponents;

    public UIText currentLevelText;
    public UIText targetLevelText;

    public UIText article_1_amount;
    public UIText article_2_amount;
    public UIText articleText;
    public UIText selectHeroText;
    public UIText desText;

    public Image article_1_icon;
    public Image article_2_icon;

    public UIButton upgradeButton;
    public UIButton leftButton;
    public UIButton rightButton;
    public UIButton helpButton;

    public HeroHeadSlot heroSlot;

    public UIComponents leftAttributeComponent;
    public UIComponents rightAttributeComponent;

    private UIText _hpText_1;
    private UIText _atkText_1;
    private UIText _spdText_1;
    private UIText _defPhyText_1;
    private UIText _defMagText_1;

    private UIText _hpValueText_1;
    private UIText _atkValueText_1;
    private UIText _spdValueText_1;
    private UIText _defPhyValueText_1;
    private UIText _defMagValueText_1;

    private UIText _hpText_2;
    private UIText _atkText_2;
    private UIText _spdText_2;
    private UIText _defPhyText_2;
    private UIText _defMagText_2;

    private UIText _hpValueText_2;
    private UIText _atkValueText_2;
    private UIText _spdValueText_2;
    private UIText _defPhyValueText_2;
    private UIText _defMagValueText_2;

    private GameObject _showAttrObj;

    public const int COMMON_LEVEL_UP_ARTICLE = 38;

    /// <summary>
    /// Zero means no hero is selected; RefreshView and the single-click handlers check for it
    /// before reading the hero.
    /// </summary>
    public long actorHeroId;
    /// <summary>
    /// The level that the cost and right-hand stats are shown for. The click handlers and the arrow
    /// visibility keep it between the hero's level and GameConstant.HERO_MAX_LEVEL.
    /// </summary>
    public int targetLevel;
    /// <summary>
    /// Current stats of the selected hero, null when none is selected; RefreshTargetLevelAttribute
    /// compares the target stats against it.
    /// </summary>
    private HeroHeadVO _heroHeadVO;
    /// <summary>
    /// Object from actorHero.Clone() whose level is overwritten to preview target stats; the
    /// ActorHero fetched from GameData.actor is never assigned here.
    /// </summary>
    private ActorHero _newActorHero;

    public HeroUpgradeView(UIComponents uiComponents) : base(uiComponents) 
    {
        _uiComponents = uiComponents;
        heroViewType = HeroViewType.upgrade;
        InitComponent();
    }

    /// <summary>
    /// Binds widgets by their index in the prefab's UIComponents lists, so reordering those lists
    /// in the prefab breaks this mapping. Static labels are localized once here.
    /// </summary>
    private void InitComponent()
    {
        article_1_amount = _uiComponents.texts[0] as UIText;
        article_2_amount = _uiComponents.texts[1] as UIText;
        targetLevelText = _uiComponents.texts[2] as UIText;

        articleText = uiComponents.texts[3] as UIText;
        articleText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_31");
        selectHeroText = uiComponents.texts[4] as UIText;
        selectHeroText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_30");
        currentLevelText = _uiComponents.texts[5] as UIText;
        desText = uiComponents.texts[6] as UIText;
        desText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_29");

        article_1_icon = _uiComponents.images[0];
        article_2_icon = _uiComponents.images[1];

        upgradeButton = _uiComponents.buttons[0] as UIButton;
        upgradeButton.buttonText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_13");
        rightButton = _uiComponents.buttons[1] as UIButton;
        leftButton = _uiComponents.buttons[2] as UIButton;
        helpButton = uiComponents.buttons [3] as UIButton;

        // The hero head is display-only: its UIButton is disabled after HeroHeadSlot is added and
        // initialized.
        heroSlot = uiComponents.objs[0].AddComponent<HeroHeadSlot>();
        heroSlot.Initialize();
        heroSlot.GetComponent<UIButton>().enabled = false;

        leftAttributeComponent = uiComponents.objs[1].GetComponent<UIComponents>();
        rightAttributeComponent = uiComponents.objs[2].GetComponent<UIComponents>();

        _showAttrObj = uiComponents.objs[3];

        // Each arrow gets three handlers: a click steps one level, a long press starts repeated
        // stepping, and release ends it.
        UIEventTrigger.Get(rightButton).onClick = OnClickRightButton;
        UIEventTrigger.Get(leftButton).onClick = OnClickLeftButton;

        UIEventTrigger.Get(rightButton).onLongClick = OnLongClickButton;
        UIEventTrigger.Get(leftButton).onLongClick = OnLongClickButton;

        UIEventTrigger.Get(rightButton).onUp = OnUpButton;
        UIEventTrigger.Get(leftButton).onUp = OnUpButton;

        UIEventTrigger.Get(helpButton).onClick = OnClickLevelUpHelp;

        InitLeftAttribute();
        InitRightAttribute();
    }

    private void InitLeftAttribute()
    {
        // Each attribute row holds its localized label as child 0 and its value text as child 1;
        // the right panel repeats the same layout.
        _hpText_1 = leftAttributeComponent.objs[0].transform.GetChild(0).GetComponent<UIText>();
        _atkText_1 = leftAttributeComponent.objs[1].transform.GetChild(0).GetComponent<UIText>();
        _spdText_1 = leftAttributeComponent.objs[2].transform.GetChild(0).GetComponent<UIText>();
        _defPhyText_1 = leftAttributeComponent.objs[3].transform.GetChild(0).GetComponent<UIText>();
        _defMagText_1 = leftAttributeComponent.objs[4].transform.GetChild(0).GetComponent<UIText>();

        _hpText_1.text = Game.LOC_TEXT("HERO_DETAIL_013");
        _atkText_1.text = Game.LOC_TEXT("HERO_DETAIL_014");
        _spdText_1.text = Game.LOC_TEXT("HERO_DETAIL_015");
        _defPhyText_1.text = Game.LOC_TEXT("HERO_DETAIL_016");
        _defMagText_1.text = Game.LOC_TEXT("HERO_DETAIL_017");

        _hpValueText_1 = leftAttributeComponent.objs[0].transform.GetChild(1).GetComponent<UIText>();
        _atkValueText_1 = leftAttributeComponent.objs[1].transform.GetChild(1).GetComponent<UIText>();
        _spdValueText_1 = leftAttributeComponent.objs[2].transform.GetChild(1).GetComponent<UIText>();
        _defPhyValueText_1 = leftAttributeComponent.objs[3].transform.GetChild(1).GetComponent<UIText>();
        _defMagValueText_1 = leftAttributeComponent.objs[4].transform.GetChild(1).GetComponent<UIText>();
    }

    private void InitRightAttribute()
    {
        _hpText_2 = rightAttributeComponent.objs[0].transform.GetChild(0).GetComponent<UIText>();
        _atkText_2 = rightAttributeComponent.objs[1].transform.GetChild(0).GetComponent<UIText>();
        _spdText_2 = rightAttributeComponent.objs[2].transform.GetChild(0).GetComponent<UIText>();
        _defPhyText_2 = rightAttributeComponent.objs[3].transform.GetChild(0).GetComponent<UIText>();
        _defMagText_2 = rightAttributeComponent.objs[4].transform.GetChild(0).GetComponent<UIText>();

        _hpText_2.text = Game.LOC_TEXT("HERO_DETAIL_013");
        _atkText_2.text = Game.LOC_TEXT("HERO_DETAIL_014");
        _spdText_2.text = Game.LOC_TEXT("HERO_DETAIL_015");
        _defPhyText_2.text = Game.LOC_TEXT("HERO_DETAIL_016");
        _defMagText_2.text = Game.LOC_TEXT("HERO_DETAIL_017");

        _hpValueText_2 = rightAttributeComponent.objs[0].transform.GetChild(1).GetComponent<UIText>();
        _atkValueText_2 = rightAttributeComponent.objs[1].transform.GetChild(1).GetComponent<UIText>();
        _spdValueText_2 = rightAttributeComponent.objs[2].transform.GetChild(1).GetComponent<UIText>();
        _defPhyValueText_2 = rightAttributeComponent.objs[3].transform.GetChild(1).GetComponent<UIText>();
        _defMagValueText_2 = rightAttributeComponent.objs[4].transform.GetChild(1).GetComponent<UIText>();
    }

    /// <summary>
    /// Steps the target up by one, never past GameConstant.HERO_MAX_LEVEL. The cost refresh also
    /// writes this.targetLevel with the same value.
    /// </summary>
    private void OnClickRightButton(GameObject go)
    {
        if (actorHeroId != 0)
        {
            ActorHero actorHero = GameData.actor.GetActorHero(actorHeroId);
            if (targetLevel < GameConstant.HERO_MAX_LEVEL)
            {
                targetLevel++;
                RefreshConsumeArticleAmount(actorHero, targetLevel);
            }
        }
    }

    /// <summary>
    /// Steps the target down by one, but not below the hero's current level.
    /// </summary>
    private void OnClickLeftButton(GameObject go)
    {
        if (actorHeroId != 0)
        {
            ActorHero actorHero = GameData.actor.GetActorHero(actorHeroId);
            if (targetLevel > actorHero.level)
            {
                targetLevel--;
                RefreshConsumeArticleAmount(actorHero, targetLevel);
            }
        }
    }

    private bool _isLongClick = false;

    /// <summary>
    /// Starts auto-stepping in the pressed arrow's direction: +1 for the right button, -1 for the
    /// left. A press on any other object starts nothing.
    /// </summary>
    private void OnLongClickButton(GameObject go)
    {
        Log.Debug("升级长按");
        ActorHero actorHero = GameData.actor.GetActorHero(actorHeroId);
        _isLongClick = true;
        if (go == rightButton.gameObject)
        {
            Game.Mono.StartCoroutine(LongClickButton(actorHero, 1));
        }
        else if (go == leftButton.gameObject)
        {
            Game.Mono.StartCoroutine(LongClickButton(actorHero, -1));
        }
    }

    /// <summary>
    /// Each run steps once, plays a click, waits 0.1 seconds and starts a fresh run, so holding an
    /// arrow for one second advances about ten levels. It ends when OnUpButton clears _isLongClick,
    /// or when RefreshButton has hidden the arrow being held.
    /// </summary>
    private IEnumerator LongClickButton(ActorHero ah, int addLevel)
    {
        if (_isLongClick)
        {
            // && binds tighter than ||, so each direction is checked only against its own arrow's
            // visibility.
            if (addLevel > 0 && rightButton.gameObject.activeSelf || addLevel < 0 && leftButton.gameObject.activeSelf)
            {
                targetLevel += addLevel;
                RefreshConsumeArticleAmount(ah, targetLevel);
                Game.SoundManager.PlaySound("ui_click");
                yield return new WaitForSeconds(0.1f);
                Game.Mono.StartCoroutine(LongClickButton(ah, addLevel));
            }
            else
                Game.Mono.StopCoroutine("LongClickButton");
        }
        else
        {
            Game.Mono.StopCoroutine("LongClickButton");
        }
    }

    private void OnUpButton(GameObject go)
    {
        // Clearing the flag makes the next scheduled run fall into the stop branch, which ends the
        // repeat chain.
        if (_isLongClick)
        {
            Log.Debug("升级取消长按");
            Game.Mono.StopCoroutine("LongClickButton");
            _isLongClick = false;
        }
    }

    private void OnClickLevelUpHelp(GameObject go)
    {
        // Opens the shared help tips with the level-up help key and no callback.
        Game.ViewManager.ShowView<HelpTipsView>(new Tuple<string, System.Action>(GameConstant.HELP_LEVELUP, null), false, true);
    }

    /// <summary>
    /// Entry point: stores the hero id, resets the first item icon to "article_lightjewel_1" and
    /// rebuilds the whole panel.
    /// </summary>
    public void RefreshHeroUpgradeView(long actorHeroId)
    {
        this.actorHeroId = actorHeroId;
        UIUtils.SetSprite(article_1_icon, "article_lightjewel_1");
        RefreshView();
    }

    private void RefreshView()
    {
        // No hero: placeholder texts, upgrade disabled and darkened, arrows hidden, and the
        // description shown instead of the stat panels.
        if (actorHeroId == 0)
        {
            targetLevelText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_07") + "??";
            article_1_amount.text = "????";
            article_2_amount.text = "????";

            upgradeButton.GetComponent<UIEventTrigger>().enabled = false;
            foreach (var image in upgradeButton.GetComponentsInChildren<MaskableGraphic>(true))
            {
                UIUtils.DarkImage(image);
            }
            rightButton.gameObject.SetActive(false);
            leftButton.gameObject.SetActive(false);

            _heroHeadVO = null;
            _showAttrObj.SetActive(false);
            desText.gameObject.SetActive(true);
        }
        else
        {
            // _heroHeadVO must be set before RefreshConsumeArticleAmount runs, because the
            // target-stat styles compare against it.
            ActorHero actorHero = GameData.actor.GetActorHero(actorHeroId);
            _heroHeadVO = HeroHeadVO.TransformActorHero(actorHeroId);
            // At or above max level there is nothing to preview: the target text shows the current
            // level and the upgrade controls are disabled as in the empty case.
            if (actorHero.level >= GameConstant.HERO_MAX_LEVEL)
            {
                targetLevelText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_07", actorHero.level);
                article_1_amount.text = "????";
                article_2_amount.text = "????";

                upgradeButton.GetComponent<UIEventTrigger>().enabled = false;
                foreach (var image in upgradeButton.GetComponentsInChildren<MaskableGraphic>(true))
                {
                    UIUtils.DarkImage(image);
                }
                rightButton.gameObject.SetActive(false);
                leftButton.gameObject.SetActive(false);
            }
            else
            {
                // The preview clone is rebuilt on each refresh, and the target starts one level
                // above the current one; this call also sets targetLevel.
                _newActorHero = actorHero.Clone() as ActorHero;
                RefreshConsumeArticleAmount(actorHero, actorHero.level + 1);
            }
            _showAttrObj.SetActive(true);
            desText.gameObject.SetActive(false);
        }

        // Runs in every branch. With no hero the slot receives null, and the current-stat texts
        // keep whatever they last showed.
        RefreshHeroSlot(_heroHeadVO);
        RefreshCurrentHeroAttribute();
    }

    /// <summary>
    /// Precondition: _newActorHero and _heroHeadVO are set, which RefreshView does before the first
    /// call.
    /// </summary>
    private void RefreshConsumeArticleAmount(ActorHero actorHero, int targetLevel)
    {
        RefreshTargetLevelAttribute(targetLevel);

        HeroLevelUp heroLevelUp = DataHelper.GetHeroLevelUp(actorHero.GetHero().color);
        ActorArticle specialActorArticle = GameData.actor.GetActorArticle(heroLevelUp.consumeArticle);
        ActorArticle normalActorArticle = GameData.actor.GetActorArticle(GameConstant.ARTICLE_COMMON_JEWEL);
        Article normalArticle = DataHelper.GetArticle(GameConstant.ARTICLE_COMMON_JEWEL);

        UIUtils.SetSprite(article_2_icon, normalArticle.resource.icon1);

        // Stores the shown level so that later arrow presses step from it.
        this.targetLevel = targetLevel;
        HeroExpRequire heroExpRequire = actorHero.GetHeroExpRequire();
        // Experience the hero already has in total: the cumulative figure from its current
        // requirement entry plus its exp. For example, 1,000 there plus exp 200 gives 1,200; if
        // the target level's entry says 1,500, then 300 is shown as needed.
        int parentCumulativeExpRequired = heroExpRequire.cumulativeExpRequired + actorHero.exp;
        HeroExpRequire targetExpRequireValue = DataHelper.GetHeroExpRequire(targetLevel);
        int targetLevelExpRequired;
        if (targetExpRequireValue != null)
        {
            targetLevelExpRequired = targetExpRequireValue.cumulativeExpRequired - parentCumulativeExpRequired;
        }
        else
        {
            //经验已经超过40级
            targetLevelExpRequired = 0;
        }
        targetLevelText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_12") + targetLevel;

        // The hero-specific item (from the color-based HeroLevelUp row) is spent first and the
        // common jewel covers any remainder. canUpgrade becomes true only when the two together
        // cover targetLevelExpRequired.
        bool canUpgrade = false;

        if (specialActorArticle != null)
        {
            UIUtils.SetSprite(article_1_icon, specialActorArticle.article.resource.icon1);

            // The own item alone is enough: it shows required/owned, and the common jewel shows 0
            // against its stock.
            if (specialActorArticle.amount >= targetLevelExpRequired)
            {
                article_1_amount.text = string.Format("<color=#FFC51DFF>{0}</color>/<color=#FFFFFFFF>{1}</color>",
                    targetLevelExpRequired.ToString("N0"), specialActorArticle.amount.ToString("N0"));
                article_2_amount.text = string.Format("<color=#FFC51DFF>{0}</color>/<color=#FFFFFFFF>{1}</color>",
                    0, normalActorArticle == null ? "0" : normalActorArticle.amount.ToString("N0"));

                canUpgrade = true;
            }
            else
            {
                article_1_amount.text = string.Format("<color=#FFC51DFF>{0}</color>/<color=#FFFFFFFF>{1}</color>",
                    specialActorArticle.amount.ToString("N0"), specialActorArticle.amount.ToString("N0"));

                // For example, needing 300 with 120 own items leaves 180 for the common jewel.
                // With 200 jewels the upgrade is allowed; with 150 the remainder is shown in the
                // shortfall color.
                if (normalActorArticle != null)
                {
                    if (targetLevelExpRequired - specialActorArticle.amount > normalActorArticle.amount)
                    {
                        article_2_amount.text = string.Format("<color=#FF9076FF>{0}</color>/<color=#FFFFFFFF>{1}</color>",
                            (targetLevelExpRequired - specialActorArticle.amount).ToString("N0"), normalActorArticle.amount.ToString("N0"));
                    }
                    else
                    {
                        canUpgrade = true;
                        article_2_amount.text = string.Format("<color=#FFC51DFF>{0}</color>/<color=#FFFFFFFF>{1}</color>",
                            (targetLevelExpRequired - specialActorArticle.amount).ToString("N0"), normalActorArticle.amount.ToString("N0"));
                    }
                }
                else
                {
                    article_2_amount.text = string.Format("<color=#FF9076FF>{0}</color>/<color=#FFFFFFFF>{1}</color>",
                        (targetLevelExpRequired - specialActorArticle.amount).ToString("N0"), 0);
                }
            }
        }
        else
        {
            // With no own item held, its icon still comes from static article data, and the whole
            // requirement falls on the common jewel.
            Article specialArticle = DataHelper.GetArticle(heroLevelUp.consumeArticle);
            UIUtils.SetSprite(article_1_icon, specialArticle.resource.icon1);

            if (normalActorArticle != null)
            {
                article_1_amount.text = string.Format("<color=#FFC51DFF>{0}</color>/<color=#FFFFFFFF>{1}</color>",
                    0, 0);

                if (targetLevelExpRequired <= normalActorArticle.amount)
                {
                    article_2_amount.text = string.Format("<color=#FFC51DFF>{0}</color>/<color=#FFFFFFFF>{1}</color>",
                        targetLevelExpRequired.ToString("N0"), normalActorArticle.amount.ToString("N0"));

                    canUpgrade = true;
                }
                else
                {
                    article_2_amount.text = string.Format("<color=#FF9076FF>{0}</color>/<color=#FFFFFFFF>{1}</color>",
                    targetLevelExpRequired.ToString("N0"), normalActorArticle.amount.ToString("N0"));
                }
            }
            else
            {
                // When neither item is owned, the requirement is shown on the first line and the
                // upgrade stays disabled.
                article_1_amount.text = string.Format("<color=#FF9076FF>{0}</color>/<color=#FFFFFFFF>{1}</color>",
                    targetLevelExpRequired.ToString("N0"), 0);
                article_2_amount.text = string.Format("<color=#FFC51DFF>{0}</color>/<color=#FFFFFFFF>{1}</color>",
                     0, 0);
            }
        }

        RefreshButton(actorHero, targetLevel, canUpgrade);
    }

    /// <summary>
    /// Enables or darkens the upgrade button according to canUpgrade. It shows the right arrow only
    /// below max level, and the left arrow only when the target is at least two above the hero's
    /// level.
    /// </summary>
    private void RefreshButton(ActorHero actorHero, int targetLevel, bool canUpgrade = false)
    {
        if (canUpgrade)
        {
            if (upgradeButton.GetComponent<UIEventTrigger>() != null)
            {
                upgradeButton.GetComponent<UIEventTrigger>().enabled = true;
            }
            foreach (var image in upgradeButton.GetComponentsInChildren<MaskableGraphic>(true))
            {
                UIUtils.UnGreyImage(image);
            }
        }
        else
        {
            if (upgradeButton.GetComponent<UIEventTrigger>() != null)
            {
                upgradeButton.GetComponent<UIEventTrigger>().enabled = false;
            }
            foreach (var image in upgradeButton.GetComponentsInChildren<MaskableGraphic>(true))
            {
                UIUtils.DarkImage(image);
            }
        }

        if (targetLevel >= GameConstant.HERO_MAX_LEVEL)
        {
            rightButton.gameObject.SetActive(false);
        }
        else
        {
            rightButton.gameObject.SetActive(true);
        }
        // For example, a level-10 hero hides the left arrow at targets 10 and 11 and shows it from
        // 12, so a downward long press stops at 11.
        if (targetLevel <= actorHero.level + 1)
        {
            leftButton.gameObject.SetActive(false);
        }
        else
        {
            leftButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the current level and the left-hand stat column from _heroHeadVO; does nothing when it
    /// is null.
    /// </summary>
    private void RefreshCurrentHeroAttribute()
    {
        if (_heroHeadVO != null)
        {
            currentLevelText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_07", _heroHeadVO.level);
            _hpValueText_1.text = _heroHeadVO.hp.value.ToString();
            _atkValueText_1.text = _heroHeadVO.dmg.value.ToString();
            _spdValueText_1.text = _heroHeadVO.speed.value.ToString();
            _defPhyValueText_1.text = _heroHeadVO.defPhy.value.ToString();
            _defMagValueText_1.text = _heroHeadVO.defMag.value.ToString();
        }
    }

    /// <summary>
    /// Previews stats at targetLevel by setting the clone's level, clearing its figureRoleVo and
    /// converting it with FigureVO.TransformActorHero.
    /// </summary>
    private void RefreshTargetLevelAttribute(int targetLevel)
    {
        _newActorHero.level = targetLevel;
        _newActorHero.figureRoleVo = null;
        FigureVO targetFigureVO = FigureVO.TransformActorHero(_newActorHero);

        // Each value uses one text style when it matches the current stat and the other style when
        // the level change alters it.
        _hpValueText_2.StyleName = (targetFigureVO.hp.value == _heroHeadVO.hp.value) ? "1_36_C001_4_C005" : "1_36_C014_4_C005";
        _hpValueText_2.text = targetFigureVO.hp.value.ToString();
        _atkValueText_2.StyleName = (targetFigureVO.dmg.value == _heroHeadVO.dmg.value) ? "1_36_C001_4_C005" : "1_36_C014_4_C005";
        _atkValueText_2.text = targetFigureVO.dmg.value.ToString();
        _spdValueText_2.StyleName = (targetFigureVO.speed.value == _heroHeadVO.speed.value) ? "1_36_C001_4_C005" : "1_36_C014_4_C005";
        _spdValueText_2.text = targetFigureVO.speed.value.ToString();
        _defPhyValueText_2.StyleName = (targetFigureVO.defPhy.value == _heroHeadVO.defPhy.value) ? "1_36_C001_4_C005" : "1_36_C014_4_C005";
        _defPhyValueText_2.text = targetFigureVO.defPhy.value.ToString();
        _defMagValueText_2.StyleName = (targetFigureVO.defMag.value == _heroHeadVO.defMag.value) ? "1_36_C001_4_C005" : "1_36_C014_4_C005";
        _defMagValueText_2.text = targetFigureVO.defMag.value.ToString();
    }

    /// <summary>
    /// Shows the hero head with the star display type; for a filled slot the star/value overlay is
    /// then turned off.
    /// </summary>
    private void RefreshHeroSlot(HeroHeadVO heroHeadVO)
    {
        heroSlot.RefreshHeroHeadItem(heroHeadVO, HeroHeadItem.SHOW_TYPE_STAR, 0);

        if (!heroSlot.isEmpty)
        {
            heroSlot.heroHeadItem.isShowStarOrValue = false;
        }
    }
}
