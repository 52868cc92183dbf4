/*
 * A confirmation dialog for raising a hero's star. It shows the hero's current level and stats
 * beside the values after the advance, the resulting head and star icons, and the two articles
 * consumed, each with the amount owned and the amount left after. The after values come from a
 * clone with star plus one, level 1 and grade 0. Confirm sends the real instance id to the view
 * model's AdvanceHero and closes the dialog from that call's callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroAdvanceConfirmView : Dialog
{
    public const string UI_RES_NAME = "HeroAdvanceConfirmPanel";

    UIButton _backButton;
    UIButton _confirmButton;

    UIText _lvValueText;
    UIText _lvAfterValueText;

    UIText _hpValueText;
    UIText _hpAfterValueText;
    UIText _atkValueText;
    UIText _atkAfterValueText;
    UIText _spdValueText;
    UIText _spdAfterValueText;
    UIText _defValueText;
    UIText _defAfterValueText;
    UIText _resValueText;
    UIText _resAfterValueText;
    UIText _describeText;
    UIText _articleAmount_1;
    UIText _articleAmount_2;

    Image _articleImage_1;
    Image _articleImage_2;
    Image _heroHeadImage;
    Image _starImage;

    HeroHeadVO _currentVO;
    HeroHeadVO _targetVO;

    MainHeroViewModel _viewModel;
    public HeroAdvanceConfirmView()
    {
    }

    public override void Init()
    {
        base.Init();

        this.dispose = true;
        this._viewModel = Game.ViewModelManager.mainHeroViewModel;

        _backButton = uiComponents.buttons[0] as UIButton;
        _backButton.buttonText.text = Game.LOC_TEXT("BTN_04");

        _confirmButton = uiComponents.buttons[1] as UIButton;
        _confirmButton.buttonText.text = Game.LOC_TEXT("BTN_29");

        // Text slots are bound by position: 0 and 1 are the level now and after, then pairs for
        // hp, attack, speed, physical and magic defence, then 12 for the description and 13 and 14
        // for the article amounts.
        _lvValueText = uiComponents.texts[0] as UIText;
        _lvAfterValueText = uiComponents.texts[1] as UIText;
        _hpValueText = uiComponents.texts[2] as UIText;
        _hpAfterValueText = uiComponents.texts[3] as UIText;
        _atkValueText = uiComponents.texts[4] as UIText;
        _atkAfterValueText = uiComponents.texts[5] as UIText;
        _spdValueText = uiComponents.texts[6] as UIText;
        _spdAfterValueText = uiComponents.texts[7] as UIText;
        _defValueText = uiComponents.texts[8] as UIText;
        _defAfterValueText = uiComponents.texts[9] as UIText;
        _resValueText = uiComponents.texts[10] as UIText;
        _resAfterValueText = uiComponents.texts[11] as UIText;
        _describeText = uiComponents.texts[12] as UIText;
        _articleAmount_1= uiComponents.texts[13] as UIText;
        _articleAmount_2= uiComponents.texts[14] as UIText;

        // Image slots by position: 0 and 1 are the article icons, 2 the hero head and 3 the star.
        _articleImage_1 = uiComponents.images[0];
        _articleImage_2= uiComponents.images[1];
        _heroHeadImage= uiComponents.images[2];
        _starImage= uiComponents.images[3];
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // data must be a boxed long instance id; the unboxing cast throws for any other type.
        long instanceId = (long)data;
        var actorHero = GameData.actor.GetActorHero(instanceId);
        var tempHero = actorHero.Clone() as ActorHero;
        // A 3-star hero is previewed as 4 stars at level 1 and grade 0.
        tempHero.star = actorHero.star + 1;
        tempHero.level = 1;
        tempHero.grade = 0;

        _currentVO = HeroHeadVO.TransformActorHeroToHeroHeadVO(actorHero);
        _targetVO= HeroHeadVO.TransActorHeroAndChangeAttributes(tempHero);

        this.RefreshCurrentAttribute(this._currentVO);
        this.RefreshTargetAttribute(this._targetVO);

        // The advance cost comes from the real hero, not from the clone.
        HeroAdvance heroAdvance = actorHero.GetHeroAdvance();

        this.RefreshArticle(heroAdvance);

        // The description gets the new star count as its format argument.
        this._describeText.text = Game.LOC_TEXT("HERO_ADVANCE_CONFIRM_VIEW_01", tempHero.star);
    }

    public override void AddListener()
    {
        base.AddListener();

        UIEventTrigger.Get(_backButton).onClick = this.OnClickBack;
        UIEventTrigger.Get(_confirmButton).onClick = this.OnClickConfirmBtn;

        // Only the back button is given the cancel click sound here.
        Game.SoundManager.Binder.BindGameObjectClickSound(_backButton.gameObject, "audio_fd_button_cancel");
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    void OnClickBack(GameObject go)
    {
        this.Close();
    }

    void OnClickConfirmBtn(GameObject go)
    {
        // The dialog closes only from this callback, so it stays open until AdvanceHero invokes
        // it.
        _viewModel.AdvanceHero(this._currentVO.instanceId, () =>
        {
            this.Close();
        });
    }

    void RefreshCurrentAttribute(HeroHeadVO currentVo)
    {
        this._lvValueText.text = currentVo.level.ToString();
        _hpValueText.text = currentVo.hp.value.ToString();
        _atkValueText.text = currentVo.dmg.value.ToString();
        _spdValueText.text = currentVo.speed.value.ToString();
        _defValueText.text = currentVo.defPhy.value.ToString();
        _resValueText.text = currentVo.defMag.value.ToString();
    }

    void RefreshTargetAttribute(HeroHeadVO targetVo)
    {
        this._lvAfterValueText.text = targetVo.level.ToString();
        this._hpAfterValueText.text = targetVo.hp.value.ToString();
        this._atkAfterValueText.text= targetVo.dmg.value.ToString();
        this._spdAfterValueText.text= targetVo.speed.value.ToString();
        this._defAfterValueText.text= targetVo.defPhy.value.ToString();
        this._resAfterValueText.text= targetVo.defMag.value.ToString();

        // The mask is applied in the completion callback, once the head sprite has been set.
        UIUtils.SetSprite(this._heroHeadImage, targetVo.headIcon, true, () =>
        {
            this._heroHeadImage.GetComponent<TextureMask>().SetImage(this._heroHeadImage);
        });
        // The star sprite key is built from the star count; star 4 gives star_level_4.
        UIUtils.SetSprite(this._starImage, "star_level_" + targetVo.star);
    }

    void RefreshArticle(HeroAdvance currentHeroAdvance)
    {
        // The first slot shows consumeArticles[1] and the second shows consumeArticles[0], so the
        // list needs at least two entries.
        int firstArticleId = currentHeroAdvance.consumeArticles[1].obj;
        int firstArticleCount = currentHeroAdvance.consumeArticles[1].value;
        int secondArticleId = currentHeroAdvance.consumeArticles[0].obj;
        int secondArticleCount = currentHeroAdvance.consumeArticles[0].value;

        ActorArticle actorArticle1 = GameData.actor.GetActorArticle(firstArticleId);
        ActorArticle actorArticle2 = GameData.actor.GetActorArticle(secondArticleId);

        UIUtils.SetSprite(this._articleImage_1, actorArticle1.article.resource.icon1);

        // Shows the amount owned, then the amount owned minus the cost, in two colours; owning 10
        // with a cost of 3 gives 10 → 7, and a cost above the amount owned gives a negative
        // remainder.
        this._articleAmount_1.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFC51DFF> → {1}</color>", actorArticle1.amount, actorArticle1.amount - firstArticleCount);

        UIUtils.SetSprite(this._articleImage_2, actorArticle2.article.resource.icon1);
        this._articleAmount_2.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFC51DFF> → {1}</color>", actorArticle2.amount, actorArticle2.amount - secondArticleCount);
    }
}
