using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero a summon spot gave: portrait, name, title and stars, with the end sound of its star
/// count. data is a Tuple of the new ActorHero and the action run once the dialog has closed.
/// uiComponents: texts[0] name, texts[1] title, images[0] portrait, images[1] stars,
/// buttons[0] confirm.
/// </summary>
public class SummonHeroDialogView : Dialog
{
    public const string UI_RES_NAME = "SummonHeroDialogPanel";

    private UIText _nameText;
    private UIText _titleText;
    private Image _heroImage;
    private Image _starImage;
    private UIButton _confirmButton;

    private Action _callback;

    public override void Init()
    {
        base.Init();
        _nameText = uiComponents.texts[0] as UIText;
        _titleText = uiComponents.texts[1] as UIText;
        _heroImage = uiComponents.images[0];
        _starImage = uiComponents.images[1];
        _confirmButton = uiComponents.buttons[0] as UIButton;
        _confirmButton.buttonText.text = Game.LOC_TEXT("BTN_01");
    }

    public override void OnEnter()
    {
        base.OnEnter();
        var tuple = (Tuple<ActorHero, Action>)data;
        _callback = tuple.Second;
        FigureVO hero = FigureVO.TransformActorHero(tuple.First);
        _nameText.text = hero.name;
        _titleText.text = hero.title;
        UIUtils.SetOnceSprite(_heroImage, hero.tachie);
        UIUtils.SetSprite(_starImage, "star_level_" + hero.star, () => _starImage.SetNativeSize());
        if (hero.star >= GameConstant.HERO_STAR_LEVEL_FIVE)
        {
            Game.SoundManager.PlaySound(GameConstant.SOUND_UI_SUMMON_FIVE_STAR);
        }
        else if (hero.star == GameConstant.HERO_STAR_LEVEL_FOUR)
        {
            Game.SoundManager.PlaySound(GameConstant.SOUND_UI_SUMMON_FOUR_STAR);
        }
        else
        {
            Game.SoundManager.PlaySound(GameConstant.SOUND_UI_SUMMON_THREE_STAR);
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_confirmButton).onClick = OnClickConfirm;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_confirmButton).onClick = null;
    }

    public override void OnExit()
    {
        base.OnExit();
        UIUtils.SetLucidSprite(_heroImage);
    }

    private void OnClickConfirm(GameObject go)
    {
        Action callback = _callback;
        _callback = null;
        Game.ViewManager.CloseView(this, false, () => Utils.SafeInvoke(callback));
    }
}
