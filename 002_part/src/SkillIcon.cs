/*
 * Skill icon with a second Image used as a skill-type badge. SetSkillIconWithType sets the skill
 * sprite the same way as the base setter, then sets the badge from the skill's type, or clears the
 * badge when the skill is null. SetSkillType gives each listed CombatConstant skill type its own
 * badge sprite and clears the badge for any other value. Both Images come from uiComponents, not
 * from the first child that the base class uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillIcon : SKillBaseIcon
{
    public Image skillTypeIcon;

    public int iconType { get; set;}

    protected override void InitComponent()
    {
        // This replaces the base InitComponent without calling it, and it binds the tap to the
        // inherited ShowTip.
        skillIcon = uiComponents.images[0];
        skillTypeIcon = uiComponents.images[1];
        UIEventTrigger.Get(gameObject).onClick = ShowTip;
    }

    public void SetSkillIconWithType(SkillVO skillVo)
    {
        _SkillVo = skillVo;
        if (skillVo != null)
        {
            UIUtils.SetSprite(skillIcon, skillVo.icon);
        }
        else
        {
            UIUtils.SetSprite(skillIcon, "skill_empty", false);
        }
        // _SkillVo was just set to skillVo, so this check gives the same result as the one above.
        if (_SkillVo != null)
        {
            SetSkillType(_SkillVo.type);
        }
        else
        {
            UIUtils.SetLucidSprite(skillTypeIcon);
        }
    }

    public void HideSkillIcon()
    {
        skillIcon.gameObject.SetActive(false);
    }

    public void SetSkillType(int type)
    {
        // iconType keeps the value even when the type is not listed, so a type with a cleared
        // badge still reports that type here.
        iconType = type;
        if (iconType == CombatConstant.SKILL_TYPE_WEAPON)
        {
            // The weapon badge is set with SetOnceSprite, while the other types use SetSprite with
            // false.
            UIUtils.SetOnceSprite(skillTypeIcon, "skill_weapon");
        }
        else if (iconType == CombatConstant.SKILL_TYPE_ULT)
        {
            UIUtils.SetSprite(skillTypeIcon, "skill_ult", false);
        }
        else if (iconType == CombatConstant.SKILL_TYPE_STUNT)
        {
            UIUtils.SetSprite(skillTypeIcon, "skill_stunt", false);
        }
        else if (iconType == CombatConstant.SKILL_TYPE_PASSIVE)
        {
            UIUtils.SetSprite(skillTypeIcon, "skill_A", false);
        }
        else if (iconType == CombatConstant.SKILL_TYPE_PASSIVE_B)
        {
            UIUtils.SetSprite(skillTypeIcon, "skill_B", false);
        }
        else if (iconType == CombatConstant.SKILL_TYPE_PASSIVE_C)
        {
            UIUtils.SetSprite(skillTypeIcon, "skill_C", false);
        }
        else if (iconType == CombatConstant.SKILL_TYPE_SPECIALITY)
        {
            UIUtils.SetSprite(skillTypeIcon, "skill_S", false);
        }
        else
        {
            UIUtils.SetLucidSprite(skillTypeIcon);
        }
    }
}
