/*
 * Confirmation dialog shown after a skill has been chosen to learn. OnEnter reads the hero id and
 * skill from the object array passed in, then fills in the name, icon and background. Each of the
 * two buttons sends the same LearnSkill request to the hero detail view model, differing only in
 * the bool flag. A single _isCanClick flag blocks further presses until the dialog exits, and the
 * dialog closes only when the view model runs its callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Description:英雄装备技能界面
/// </summary>

public class HeroEquipSkillView : Dialog
{
    public const string UI_RES_NAME = "HeroEquipSkillPanel";

    private UIText _titleText;
    private UIText _skillNameText;
    private UIButton _cancelButton;
    private UIButton _confirmButton;

    private Image _skillItemBG;
    private SkillIcon _skillIcon;

    private long _actorHeroId;
    private SkillDetailVO _skillDetailVO;

    private HeroDetailViewModel _viewModel;
    /// <summary>
    /// Set to false by the first button press and reset only in OnExit, so a second tap while a
    /// request is pending is ignored.
    /// </summary>
    private bool _isCanClick = true;
    /// <summary>
    /// 窗口第一次实例化执行的函数
    /// </summary>
    public override void Init()
    {
        base.Init();
        dispose = true;
        _viewModel = Game.ViewModelManager.heroDetailViewModel;
        InitComponent();
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("HERO_LEARN_SKILL_02");

        _skillNameText = uiComponents.texts[1] as UIText;

        _skillItemBG = uiComponents.images[0];

        _confirmButton = uiComponents.buttons[0] as UIButton;
        _cancelButton = uiComponents.buttons[1] as UIButton;

        _cancelButton.buttonText.text = Game.LOC_TEXT("BTN_63");
        _confirmButton.buttonText.text = Game.LOC_TEXT("BTN_64");

        _skillIcon = uiComponents.objs[0].AddComponent<SkillIcon>();
        _skillIcon.Initialize();
    }

    /// <summary>
    /// 窗口被打开到最上层执行的函数
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        // data must be an object array holding the hero id as a boxed long at index 0 and the
        // SkillDetailVO at index 1; a boxed int at index 0 would fail the unboxing cast.
        var param = (object[])data;
        _actorHeroId = (long)param[0];
        _skillDetailVO = param[1] as SkillDetailVO;

        _skillNameText.text = _skillDetailVO.name;
        _skillIcon.SetSkillIcon(_skillDetailVO);
        // The skill-type badge is hidden here because the background sprite below already carries
        // the skill type.
        _skillIcon.skillTypeIcon.gameObject.SetActive(false);

        // The sprite name is built from the skill type, e.g. type 2 gives "bg_skill_item_2".
        UIUtils.SetSprite(_skillItemBG, "bg_skill_item_" + _skillDetailVO.type);
    }

    /// <summary>
    /// 添加监听器的方法
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_confirmButton).onClick = OnClickEquip;
        UIEventTrigger.Get(_cancelButton).onClick = OnClickNotEquip;

        Game.SoundManager.Binder.BindGameObjectClickSound(_cancelButton.gameObject, "audio_fd_button_cancel");
    }

    /// <summary>
    /// 移除监听的方法
    /// </summary>
    public override void RemoveListener()
    {
        base.RemoveListener();
    }

    private void OnClickEquip(GameObject go)
    {
        if (!_isCanClick)
        {
            return;
        }
        _isCanClick = false;

        // Close only runs from the callback, once the answer is in.
        _viewModel.LearnSkill(_actorHeroId, _skillDetailVO.id, true, ()=> 
        {
            Close();           
        });                                    
    }

    private void OnClickNotEquip(GameObject go)
    {
        if (!_isCanClick)
        {
            return;
        }
        _isCanClick = false;

        // Sends the same request as the confirm button but with false as the flag, and it also
        // closes only from the callback.
        _viewModel.LearnSkill(_actorHeroId, _skillDetailVO.id, false, ()=> 
        {
            Close();
        });      
    }

    /// <summary>
    /// 窗口被关闭执行的函数
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
        // Re-arms both buttons for the next time the dialog is entered.
        _isCanClick = true;
    }
}
