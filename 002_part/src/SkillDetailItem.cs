/*
 * Fills one row of a hero's skill detail list from a SkillDetailVO and its RoleSkill record.
 * UpdateSkillDetailItem sets the icon, name, description and learn-button caption.
 * SetSkillAttribute then rewrites the power/range line from the RoleSkill. SetSkillDetailStatus
 * hides the status widgets and, when a hero instance id is given, shows them again according to
 * vo.status. Statuses 3 and 2 only choose a background by skill type, 1 checks prerequisites and
 * skill points, and 0 also shows the required star level. The status property copies its value
 * into the current SkillDetailVO and shows statusImage only for status 3.
 */
using System;
using UnityEngine;


public class SkillDetailItem : SkillItem
{
    public UIText skillPointText;

    public UIText unsatisfiedText;

    public IconText iconText;

    public UIText skillIntroduceText;

    public UIText skillCondition;

    public UIButton learnButton;

    public UnityEngine.UI.Image skillItemBG;

    public UnityEngine.UI.Image statusImage;
    
    public SkillDetailVO skillDetailVO;

    private int _status;

    /// <summary>
    /// When this is false, cases that would show the learn button show the skill-point cost text
    /// instead.
    /// </summary>
    private bool _isCanLearnSkill = false;

    /// <summary>
    /// It is assigned in SetSkillDetailStatus after the widgets are hidden, so for status 3 the
    /// setter shows statusImage again after the reset hid it.
    /// </summary>
    public int status
    {
        set
        {
            _status = value;
            if (skillDetailVO != null)
            {
                skillDetailVO.status = _status;
            }

            statusImage.gameObject.SetActive(_status == 3);
        }
        get
        {
            return _status;
        }
    }

    /// <summary>
    /// This override does not call SkillItem's InitComponent, so itemBG is never assigned, the
    /// icon's event trigger is not disabled and no row tap handler is installed here.
    /// </summary>
    protected override void InitComponent()
    {
        skillIcon = uiComponents.objs[0].AddComponent<SkillIcon>();
        skillIcon.Initialize();
        skillNameText = uiComponents.texts[0] as UIText;
        skillPointText = uiComponents.texts[1] as UIText;
        unsatisfiedText = uiComponents.texts[2] as UIText;
        unsatisfiedText.gameObject.SetActive(false);
        iconText = uiComponents.texts[3] as IconText;
        skillIntroduceText = uiComponents.texts[4] as UIText;
        skillCondition = uiComponents.texts[5] as UIText;
        learnButton = uiComponents.buttons[0] as UIButton;
        statusImage = uiComponents.images[0];
        skillItemBG = uiComponents.images[1];
    }

    public void UpdateSkillDetailItem(SkillDetailVO vo, long actorHeroId = 0,bool isCanLearnSkill=true)
    {
        skillDetailVO = vo;
        skillIcon.SetSkillIconWithType(vo);
        skillNameText.text = vo.name;
        // Whenever SetSkillAttribute completes, it replaces this text with RoleSkill values or
        // hides the label, so this VO-based text is never what stays visible.
        iconText.text = string.Format("<size=32><color=#FFC51DFF>{0} </color><color=#FFFFFFFF>{1}</color></size>     <size=32><color=#FFC51DFF>{2} </color><color=#FFFFFFFF>{3}</color></size>", Game.LOC_TEXT("HERO_DETAIL_007"), vo.power, Game.LOC_TEXT("HERO_DETAIL_008"), vo.range);

        skillIntroduceText.gameObject.SetActive(!string.IsNullOrEmpty(vo.des));
        // Turns the literal backslash-n sequences in the data into real line breaks.
        skillIntroduceText.text = vo.des.Replace("\\n","\n");
        skillPointText.text = Game.LOC_TEXT("HERO_DETAIL_010") + vo.skillPoint;
        learnButton.buttonText.text = Game.LOC_TEXT("HERO_DETAIL_001", vo.skillPoint);

        // The RoleSkill is looked up by the VO id. SetSkillAttribute and the status helpers read
        // its fields directly, so a matching record must exist.
        RoleSkill skill = DataHelper.GetRoleSkill(vo.id);
        SetSkillAttribute(vo, skill);

        // The flag is stored before SetSkillDetailStatus because the status helpers read the
        // field, not a parameter.
        _isCanLearnSkill = isCanLearnSkill;
        SetSkillDetailStatus(vo, actorHeroId, skill);
    }

    private void SetSkillAttribute(SkillDetailVO vo , RoleSkill skill)
    {
        iconText.gameObject.SetActive(true);
        // An ultimate shows the ult icon and its cooldown. Other skills show only the non-zero
        // parts: power 120 with range 0 gives just the power label, and if both are zero the label
        // is hidden.
        if (vo.type == CombatConstant.SKILL_TYPE_ULT)
        {
            //大招
            iconText.text = string.Format("<img src={0} scale=1 /> <size=32><color=#FFFFFFFF>{1}</color></size>", "skill_ult", skill.cd);
        }
        else if (skill.power != 0 && skill.range != 0)
        {
            iconText.text = string.Format("<size=32><color=#FFC51DFF>{0} </color><color=#FFFFFFFF>{1}</color></size>     <size=32><color=#FFC51DFF>{2} </color><color=#FFFFFFFF>{3}</color></size>", Game.LOC_TEXT("HERO_DETAIL_007"), skill.power, Game.LOC_TEXT("HERO_DETAIL_008"), skill.range);
        }
        else if (skill.power == 0 && skill.range != 0)
        {
            iconText.text = string.Format("<size=32><color=#FFC51DFF>{0} </color><color=#FFFFFFFF>{1}</color></size>", Game.LOC_TEXT("HERO_DETAIL_008"), skill.range);
        }
        else if (skill.power != 0 && skill.range == 0)
        {
            iconText.text = string.Format("<size=32><color=#FFC51DFF>{0} </color><color=#FFFFFFFF>{1}</color></size>", Game.LOC_TEXT("HERO_DETAIL_007"), skill.power);
        }
        else
        {
            iconText.gameObject.SetActive(false);
        }
    }

    private void SetSkillDetailStatus(SkillDetailVO vo , long actorHeroId,RoleSkill skill)
    {
        // All optional widgets are hidden first so that a reused row keeps nothing from its
        // previous skill. With actorHeroId 0 the row stays in this bare state, and status and the
        // background are not touched.
        skillCondition.gameObject.SetActive(false);
        learnButton.gameObject.SetActive(false);
        skillPointText.gameObject.SetActive(false);
        statusImage.gameObject.SetActive(false);
        if (actorHeroId == 0)
        {
            return;
        }
        // Cases 1 and 0 read hero.sp and the hero's skill statuses, so for those statuses the id
        // must resolve to a hero the actor owns.
        ActorHero hero = GameData.actor.GetActorHero(actorHeroId);

        status = vo.status;
        // A status outside 0 to 3 leaves only the hidden widgets and keeps whatever background the
        // row already had.
        switch (vo.status) 
        {
            case 3:
                //已解锁
                UIUtils.SetSprite(skillItemBG, "bg_skill_detail_item_" + vo.type, false);
                break;
            case 2:
                //学习或升级中
                UIUtils.SetSprite(skillItemBG, "bg_skill_detail_item_" + vo.type, false);
                break;
            case 1:
                SetUnlockStatus(vo, skill, hero);
                break;
            case 0:
                SetLockStatus(vo, skill, hero);
                break;
        }
        
    }

    //未解锁条件
    private void SetUnlockStatus(SkillDetailVO vo, RoleSkill skill, ActorHero hero)
    {
        // Rows that cannot be learned yet use the fixed background with suffix 8, whatever their
        // skill type.
        UIUtils.SetSprite(skillItemBG, "bg_skill_detail_item_" + 8, false);
        //有前置技能
        if (skill.preSkill != null && skill.preSkill.Length != 0)
        {
            bool isLearnedPreskill = true;//是否前置技能已学习
            // A prerequisite counts as learned only if its status is above
            // ACTOR_HERO_SKILL_STATUS_UNLOCKED. The first one at or below that level ends the
            // loop, so with prerequisites a and b, an unlearned b alone blocks the skill.
            for (int i = 0; i < skill.preSkill.Length; i++)
            {
                if (hero.GetSkillStatus(skill.preSkill[i]) <= GameConstant.ACTOR_HERO_SKILL_STATUS_UNLOCKED)
                {
                    isLearnedPreskill = false;
                    break;
                }
            }
            //学习前置技能
            if (isLearnedPreskill)
            {
                //有SP点 radio按钮下的SP以及学习按钮 显示
                if (hero.sp >= vo.skillPoint)
                {
                    if (_isCanLearnSkill)
                    {
                        learnButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        //SP点文本
                        this.skillPointText.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFFFFFFF>{1}</color>", Game.LOC_TEXT("HERO_DETAIL_010"), vo.skillPoint);
                        skillPointText.gameObject.SetActive(true);
                        learnButton.gameObject.SetActive(false);
                    }

                }
                //没有SP点 radio按钮下的SP显示文本显示红色 学习按钮不显示
                else
                {
                    learnButton.gameObject.SetActive(false);
                    //SP点文本
                    this.skillPointText.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FF6161FF>{1}</color>", Game.LOC_TEXT("HERO_DETAIL_010"), vo.skillPoint);
                    skillPointText.gameObject.SetActive(true);
                }
            }
            //没有学过前置技能
            else
            {
                // An unmet prerequisite blocks the learn button even when the points are enough.
                // The cost is still shown, white or red, together with the prerequisite condition
                // text.
                learnButton.gameObject.SetActive(false);
                skillPointText.gameObject.SetActive(true);
                skillCondition.gameObject.SetActive(true);
                if (hero.sp >= vo.skillPoint)
                {
                    this.skillPointText.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFFFFFFF>{1}</color>", Game.LOC_TEXT("HERO_DETAIL_010"), vo.skillPoint);
                }
                else
                {
                    skillPointText.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FF6161FF>{1}</color>", Game.LOC_TEXT("HERO_DETAIL_010"), vo.skillPoint);
                }
                
                skillCondition.text = Game.LOC_TEXT("HERO_DETAIL_011");
            }
        }
        //没有前置技能
        else
        {
            //有SP点 radio按钮下的SP以及学习按钮 显示
            if (hero.sp >= vo.skillPoint)
            {
                if (_isCanLearnSkill)
                {
                    learnButton.gameObject.SetActive(true);
                }
                else
                {
                    //SP点文本
                    this.skillPointText.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FFFFFFFF>{1}</color>", Game.LOC_TEXT("HERO_DETAIL_010"), vo.skillPoint);
                    skillPointText.gameObject.SetActive(true);
                    learnButton.gameObject.SetActive(false);
                }

            }
            //没有SP点 radio按钮下的SP显示文本显示红色 学习按钮不显示
            else
            {
                learnButton.gameObject.SetActive(false);
                //SP点文本
                skillPointText.text = string.Format("<color=#FFFFFFFF>{0}</color><color=#FF6161FF>{1}</color>", Game.LOC_TEXT("HERO_DETAIL_010"), vo.skillPoint);
                skillPointText.gameObject.SetActive(true);
            }
        }

    }

    //未达到要求的星级
    private void SetLockStatus(SkillDetailVO vo, RoleSkill skill, ActorHero hero)
    {
        // For status 0 the learn button is never shown, and the required star level is always
        // shown in red in front of the point label.
        UIUtils.SetSprite(skillItemBG, "bg_skill_detail_item_" + 8, false);
        learnButton.gameObject.SetActive(false);
        skillPointText.gameObject.SetActive(true);
        skillCondition.gameObject.SetActive(true);


        //SP点文本显示
        if (hero.sp >= vo.skillPoint)
        {
            // Only the cost colour changes: white when hero.sp covers vo.skillPoint and red
            // otherwise.
            skillPointText.text = string.Format("<color=#FF6161FF>★{0}   </color><color=#FFFFFFFF>{1}</color><color=#FFFFFFFF>{2}</color>", vo.requireStar, Game.LOC_TEXT("HERO_DETAIL_010"), vo.skillPoint);
        }
        else
        {
            skillPointText.text = string.Format("<color=#FF6161FF>★{0}   </color><color=#FFFFFFFF>{1}</color><color=#FF6161FF>{2}</color>", vo.requireStar, Game.LOC_TEXT("HERO_DETAIL_010"), vo.skillPoint);
        }
        //解锁条件文本
        if (skill.preSkill != null && skill.preSkill.Length != 0)
        {
            bool isLearnedPreskill = true;
            for (int i = 0; i < skill.preSkill.Length; i++)
            {
                if (hero.GetSkillStatus(skill.preSkill[i]) <= GameConstant.ACTOR_HERO_SKILL_STATUS_UNLOCKED)
                {
                    isLearnedPreskill = false;
                    break;
                }
            }
            if (isLearnedPreskill)
            {
                skillCondition.text = Game.LOC_TEXT("HERO_DETAIL_012",vo.requireStar);
            }
            else
            {
                skillCondition.text =string.Format( Game.LOC_TEXT("HERO_DETAIL_011") +"\n"+ Game.LOC_TEXT("HERO_DETAIL_012", vo.requireStar));
            }
        }
        else
        {
            skillCondition.text = Game.LOC_TEXT("HERO_DETAIL_012",vo.requireStar);
        }
    }
}
