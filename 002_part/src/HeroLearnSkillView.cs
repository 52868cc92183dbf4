/*
 * Dialog confirming that a hero should learn a skill. OnEnter reads the hero id and skill from the
 * object array passed in, then shows the skill and the hero's skill points before and after the
 * cost. Confirming closes this dialog and opens HeroEquipSkillView with the same two values, so
 * the learn request itself is sent from that next dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Description:英雄学习技能界面
/// </summary>

public class HeroLearnSkillView : Dialog
{
    public const string UI_RES_NAME = "HeroLearnSkillPanel";

    private UIText _titleText;
    private UIText _skillNameText;
    private UIText _spConsumeText;
    private UIButton _cancelButton;
    private UIButton _confirmButton;

    private Image _skillItemBG;
    private SkillIcon _skillIcon;

    private long _actorHeroId;
    private SkillDetailVO _skillDetailVO;

    /// <summary>
    /// 窗口第一次实例化执行的函数
    /// </summary>
    public override void Init()
    {
        base.Init();
        dispose = true;

        InitComponent();
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("HERO_LEARN_SKILL_01");

        _skillNameText = uiComponents.texts[1] as UIText;
        _spConsumeText = uiComponents.texts[2] as UIText;

        _skillItemBG = uiComponents.images[0];

        _confirmButton = uiComponents.buttons[0] as UIButton;
        _cancelButton = uiComponents.buttons[1] as UIButton;

        _confirmButton.buttonText.text = Game.LOC_TEXT("BTN_34");
        _cancelButton.buttonText.text = Game.LOC_TEXT("BTN_04");

        _skillIcon = uiComponents.objs[0].AddComponent<SkillIcon>();
        _skillIcon.Initialize();
    }

    /// <summary>
    /// 窗口被打开到最上层执行的函数
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        // The parameter layout is the same one HeroEquipSkillView expects: a boxed long hero id at
        // index 0 and a SkillDetailVO at index 1.
        var param = (object[])data;
        _actorHeroId = (long)param[0];
        _skillDetailVO = param[1] as SkillDetailVO;

        _skillNameText.text = _skillDetailVO.name;
        _skillIcon.SetSkillIcon(_skillDetailVO);
        _skillIcon.skillTypeIcon.gameObject.SetActive(false);

        var actorHero = GameData.actor.GetActorHero(_actorHeroId);

        UIUtils.SetSprite(_skillItemBG, "bg_skill_item_" + _skillDetailVO.type);

        // Shows the current sp followed by sp minus the skill's skillPoint cost, e.g. sp 12 and
        // cost 5 give "12→7". This is a preview only; nothing is deducted here.
        _spConsumeText.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFC51DFF>→{1}</color>", actorHero.sp, actorHero.sp - _skillDetailVO.skillPoint);
    }

    /// <summary>
    /// 添加监听器的方法
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_confirmButton).onClick = OnClickConfirm;
        // Cancelling just closes the dialog; no request is sent.
        UIEventTrigger.Get(_cancelButton).onClick = (GameObject go) =>
        {
            Close();
        };

        Game.SoundManager.Binder.BindGameObjectClickSound(_cancelButton.gameObject, "audio_fd_button_cancel");
    }

    /// <summary>
    /// 移除监听的方法
    /// </summary>
    public override void RemoveListener()
    {
        base.RemoveListener();
    }

    private void OnClickConfirm(GameObject go)
    {
        Close();

        // Passes on the same hero id and skill, so the equip dialog shows the skill that was
        // confirmed here.
        Game.ViewManager.ShowView<HeroEquipSkillView>(new object[] { _actorHeroId, _skillDetailVO }, false, true);
    }

    /// <summary>
    /// 窗口被关闭执行的函数
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
    }
}
