/*
 * Builds the battle-map view of one unit from combat start data, filling its figure, cell, level,
 * attributes and equipped skills. The figure comes from the hero or enemy table, and the side is
 * passed in by the caller.
 */
using System.Collections.Generic;

/// <summary>
/// A unit on the battle map: its combat id, side (CombatConstant.COMBAT_TEAM_TYPE_*), head icon,
/// cell, ultimate cooldown (maxCd -1 when it has no ultimate) and the figure data; hp.maxValue is
/// its max hp.
/// </summary>
public class RoleVO : FigureVO
{
    public string id { get; set; }
    public int teamType { get; set; }
    public string headIcon { get; set; }
    public Vector5 point { get; set; }
    public int cd { get; set; }
    public int maxCd { get; set; }

    public RoleVO()
    {
    }

    public bool IsAttacker
    {
        get { return teamType == CombatConstant.COMBAT_TEAM_TYPE_ATTACK; }
    }

    /// <summary>
    /// A unit of CombatInitData: roleType 2 is a hero (prototypeId a hero), otherwise an enemy.
    /// </summary>
    public static RoleVO Initialize(CombatInitRole role, int teamType)
    {
        RoleVO vo = new RoleVO();
        // The cast to Figure gives both lookups one type for the conditional. Any roleType other
        // than the hero constant reads the enemy table.
        Figure figure = role.roleType == CombatConstant.COMBAT_ROLE_TYPE_HERO
            ? (Figure)DataHelper.GetHero(role.prototypeId)
            : DataHelper.GetEnemy(role.prototypeId);
        vo.SetFigure(figure);
        vo.id = role.id;
        vo.instanceId = role.instanceId;
        vo.roleType = role.roleType;
        vo.teamType = teamType;
        vo.headIcon = figure.resource.icon1;
        vo.point = new Vector5(role.x, role.y);
        vo.level = role.level;
        vo.exp = role.exp;
        vo.nextExp = GetNextExp(role.level);
        vo.star = role.star;
        vo.grade = role.grade;
        // Only hp gets a per-unit max. Damage, speed and both defences share ATTRIBUTE_BAR_MAX as
        // their limit, and sp passes its own value as both value and max.
        vo.hp = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_HP, role.hp, role.maxHp);
        vo.dmg = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_ATK, role.dmg, ATTRIBUTE_BAR_MAX);
        vo.speed = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_SPD, role.speed, ATTRIBUTE_BAR_MAX);
        vo.defPhy = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_PHY, role.defPhy, ATTRIBUTE_BAR_MAX);
        vo.defMag = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_MAG, role.defMag, ATTRIBUTE_BAR_MAX);
        vo.sp = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_SKILL_POINT, role.sp, role.sp);
        // -1 means no ultimate. Each ultimate in role.skills overwrites it, so the last one listed
        // wins: one ultimate with cd 3 gives maxCd 3. cd is never set here and stays 0.
        vo.maxCd = -1;
        vo.SkillVos = new List<SkillVO>();
        // A null skills list leaves SkillVos empty, not null.
        if (role.skills != null)
        {
            foreach (CombatInitSkill initSkill in role.skills)
            {
                RoleSkill skill = DataHelper.GetRoleSkill(initSkill.id);
                vo.SkillVos.Add(SkillVO.Initialize(skill, SkillState.EQUIPPED));
                if (skill.skillType == CombatConstant.SKILL_TYPE_ULT)
                {
                    vo.maxCd = skill.cd;
                }
            }
        }
        return vo;
    }
}
