/*
 * Confirmation dialog for levelling a hero to a target level. OnEnter takes the hero id and target
 * level from the object array passed in. RefreshContent works out how much experience is still
 * needed and previews how the hero's consume article and the ARTICLE_COMMON_JEWEL article would
 * change. Confirming asks the main hero view model to level the hero up, and the dialog closes
 * only in its callback. The preview is display only; no amounts are changed here.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Description:英雄升级确认界面
/// </summary>

public class HeroLevelUpConfirmView : Dialog
{
    public const string UI_RES_NAME = "HeroLevelUpConfirmPanel";

    private UIText _titleText;
    private UIText _article_1_amount;
    private UIText _article_2_amount;
    private UIButton _returnButton;
    private UIButton _confirmButton;

    private Image _article_1_icon;
    private Image _article_2_icon;

    private MainHeroViewModel _viewModel;

    private long _actorHeroId;
    private int _targetLevel;

    /// <summary>
    /// 窗口第一次实例化执行的函数
    /// </summary>
    public override void Init()
    {
        base.Init();
        dispose = true;

        _viewModel = Game.ViewModelManager.mainHeroViewModel;

        InitComponent();
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0] as UIText;

        _article_1_amount = uiComponents.texts[1] as UIText;
        _article_2_amount = uiComponents.texts[2] as UIText;

        _confirmButton = uiComponents.buttons[0] as UIButton;
        _confirmButton.buttonText.text = Game.LOC_TEXT("BTN_35");
        _returnButton = uiComponents.buttons[1] as UIButton;

        _returnButton.buttonText.text = Game.LOC_TEXT("BTN_04");

        _article_1_icon = uiComponents.images[0];
        _article_2_icon = uiComponents.images[1];     
    }

    /// <summary>
    /// 窗口被打开到最上层执行的函数
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        var param = (object[])data;
        _actorHeroId = (long)param[0];
        // Index 1 must be a boxed int target level, and index 0 a boxed long hero id.
        _targetLevel = (int)param[1];

        var actorHero = GameData.actor.GetActorHero(_actorHeroId);

        RefreshContent(actorHero, _targetLevel);
    }

    /// <summary>
    /// 添加监听器的方法
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_confirmButton).onClick = OnClickConfirm;
        UIEventTrigger.Get(_returnButton).onClick = (GameObject go) => 
        {
            Close();     
        };

        Game.SoundManager.Binder.BindGameObjectClickSound(_returnButton.gameObject, "audio_fd_button_cancel");
    }

    private void OnClickConfirm(GameObject go)
    {
        _viewModel.LevelUpHero(_actorHeroId, _targetLevel, ()=> 
        {
            Close();   

        });
    }

    /// <summary>
    /// 刷新窗口内容
    /// </summary>
    /// <param name="actorHero"></param>
    /// <param name="targetLevel"></param>
    private void RefreshContent(ActorHero actorHero, int targetLevel)
    {
        // The consume article is looked up by the hero's color, so heroes of the same color share
        // the same level-up article.
        var heroLevelUp = DataHelper.GetHeroLevelUp(actorHero.GetHero().color);

        ActorArticle actorArticle = GameData.actor.GetActorArticle(heroLevelUp.consumeArticle);
        ActorArticle goldArticle = GameData.actor.GetActorArticle(GameConstant.ARTICLE_COMMON_JEWEL);

        Article goldVoArticle = DataHelper.GetArticle(GameConstant.ARTICLE_COMMON_JEWEL);

        UIUtils.SetSprite(_article_2_icon, goldVoArticle.resource.icon1); //只需要设置一次金币图标

        _titleText.text = Game.LOC_TEXT("HERO_LEVEL_UP_01", targetLevel);

        HeroExpRequire currentHeroExpRequire = actorHero.GetHeroExpRequire();
        // Experience is cumulative: the current level's cumulativeExpRequired plus the progress
        // within that level gives the hero's total.
        var totalExp = currentHeroExpRequire.cumulativeExpRequired + actorHero.exp;
        HeroExpRequire targetHeroExpRequire = DataHelper.GetHeroExpRequire(targetLevel);
        int totalNeedExp;

        // When there is no table entry for the target level, the need is taken as 0 and the
        // preview shows no cost.
        if (targetHeroExpRequire != null)
        {
            // For example, with current cumulative 1000, exp 200 and target cumulative 1500,
            // totalNeedExp = 1500 - 1200 = 300.
            totalNeedExp = targetHeroExpRequire.cumulativeExpRequired - totalExp;
        }
        else
        {
            totalNeedExp = 0;
        }

        if (actorArticle != null)
        {
            UIUtils.SetSprite(_article_1_icon, actorArticle.article.resource.icon1);

            // When the article covers the need, it drops by the full need and the jewel amount is
            // shown unchanged on both sides; e.g. 500 with a need of 300 shows "500 → 200". "N0"
            // adds group separators.
            if (actorArticle.amount >= totalNeedExp)
            {
                _article_1_amount.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFC51DFF> → {1}</color>",
                    actorArticle.amount.ToString("N0"),
                    (actorArticle.amount - totalNeedExp).ToString("N0"));

                string goldString;
                if (goldArticle != null)
                {
                    goldString = goldArticle.amount.ToString("N0");
                }
                else
                {
                    goldString = "0";
                }

                _article_2_amount.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFC51DFF> → {1}</color>",
                    goldString,
                    goldString);
            }
            else
            {
                // When the article does not cover the need, its preview falls to 0 and the
                // shortfall is taken from the jewel amount; e.g. article 100, need 300 and jewels
                // 1,000 show "1,000 → 800".
                _article_1_amount.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFC51DFF> → {1}</color>",
                    actorArticle.amount.ToString("N0"),
                    "0");

                int goldAmount = goldArticle != null ? goldArticle.amount : 0;
                _article_2_amount.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFC51DFF> → {1}</color>",
                    goldAmount.ToString("N0"),
                    (goldAmount - totalNeedExp + actorArticle.amount).ToString("N0"));
            }

        }
        else
        {
            // The hero owns none of the article, so the icon comes from the static article data
            // and the whole need is taken off the jewel amount; e.g. need 300 and jewels 1,000
            // show "1,000 → 700".
            var article = DataHelper.GetArticle(heroLevelUp.consumeArticle);

            UIUtils.SetSprite(_article_1_icon, article.resource.icon1);

            _article_1_amount.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFC51DFF> → {1}</color>", 0, 0);

            int goldAmount = goldArticle != null ? goldArticle.amount : 0;
            _article_2_amount.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFC51DFF> → {1}</color>",
                 goldAmount.ToString("N0"),
                 (goldAmount - totalNeedExp).ToString("N0"));
        }
    }

    public override void Stop()
    {
        base.Stop();
    }
}
