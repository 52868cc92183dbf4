using System.Collections.Generic;

/// <summary>
/// A hero as the hero detail shows it: identity, level and experience inside the level (nextExp 0
/// at the top level), star, grade, the six attributes and the equipped skills. instanceId is the
/// actor-hero id, 0 for a hero the actor does not own. roleType is
/// CombatConstant.COMBAT_ROLE_TYPE_HERO for heroes.
/// </summary>
public class FigureVO
{
    /// <summary>
    /// Tops of the attribute bars outside battle.
    /// </summary>
    public const int HP_BAR_MAX = 100;
    public const int ATTRIBUTE_BAR_MAX = 50;

    public long instanceId { get; set; }
    public int prototypeId { get; set; }
    public int roleType { get; set; }
    public string name { get; set; }
    public string title { get; set; }
    public string description { get; set; }
    public int level { get; set; }
    public int exp { get; set; }
    public int nextExp { get; set; }
    public int star { get; set; }
    public int grade { get; set; }
    public int color { get; set; }
    public int armType { get; set; }
    public int weaponType { get; set; }
    public int evolution { get; set; }
    public string weaponIcon { get; set; }
    public string tachie { get; set; }
    public AttributeVO hp { get; set; }
    public AttributeVO dmg { get; set; }
    public AttributeVO speed { get; set; }
    public AttributeVO defPhy { get; set; }
    public AttributeVO defMag { get; set; }
    public AttributeVO sp { get; set; }
    public List<SkillVO> SkillVos { get; set; }

    public FigureVO()
    {
    }

    /// <summary>
    /// An owned hero; its attributes are computed when the cached totals were cleared.
    /// </summary>
    public static FigureVO TransformActorHero(ActorHero ah)
    {
        if (ah.figureRoleVo == null)
        {
            ah.figureRoleVo = ah.CalculateTotalAttributes();
        }
        FigureVO vo = new FigureVO();
        vo.SetFigure(ah.GetHero());
        vo.instanceId = ah.id;
        vo.roleType = CombatConstant.COMBAT_ROLE_TYPE_HERO;
        vo.title = ah.GetHero().title;
        vo.description = ah.GetHero().description;
        vo.evolution = ah.GetHero().evolution;
        vo.level = ah.level;
        vo.exp = ah.exp;
        vo.nextExp = GetNextExp(ah.level);
        vo.star = ah.star;
        vo.grade = ah.grade;
        vo.SetAttributes(ah.figureRoleVo, ah.sp);
        vo.SkillVos = new List<SkillVO>();
        foreach (RoleSkill skill in ah.GetEquippedSkills())
        {
            vo.SkillVos.Add(SkillVO.Initialize(skill, SkillState.EQUIPPED));
        }
        return vo;
    }

    /// <summary>
    /// A hero the actor may not own (summon and arena previews): level 1 at the highest star,
    /// carrying the best skill of each of its categories for that star.
    /// </summary>
    public static FigureVO TransformHero(Hero hero)
    {
        FigureVO vo = TransformActorHero(CreatePreviewHero(hero, GameConstant.HERO_MAX_STAR));
        vo.instanceId = 0;
        return vo;
    }

    /// <summary>
    /// An unsaved actor hero of a config hero at level 1, with the best skill of each category it
    /// may have at that star equipped.
    /// </summary>
    public static ActorHero CreatePreviewHero(Hero hero, int star)
    {
        ActorHero ah = new ActorHero();
        ah.heroId = hero.id;
        ah.level = 1;
        ah.star = star;
        ah.skills = new IntJsonMap<ActorHeroSkill>();
        foreach (HeroSkill heroSkill in hero.heroSkills.Values)
        {
            HeroSkillLevel best = null;
            foreach (HeroSkillLevel level in heroSkill.GetSkills().Values)
            {
                if (level.requiredStar <= star && (best == null || level.skillLevel > best.skillLevel))
                {
                    best = level;
                }
            }
            if (best != null)
            {
                ActorHeroSkill skill = new ActorHeroSkill();
                skill.skillId = best.skillId;
                skill.skillCategoryId = heroSkill.categoryId;
                skill.skillLevel = best.skillLevel;
                skill.status = SkillState.EQUIPPED;
                ah.skills[best.skillId] = skill;
            }
        }
        return ah;
    }

    /// <summary>
    /// Experience between a level and the next; 0 at the top level.
    /// </summary>
    public static int GetNextExp(int level)
    {
        HeroExpRequire current = DataHelper.GetHeroExpRequire(level);
        HeroExpRequire next = DataHelper.GetHeroExpRequire(level + 1);
        return current == null || next == null ? 0 : next.cumulativeExpRequired - current.cumulativeExpRequired;
    }

    protected void SetFigure(Figure figure)
    {
        prototypeId = figure.id;
        name = figure.name;
        color = figure.color;
        armType = figure.arm;
        weaponType = figure.weapon;
        weaponIcon = figure.roleWeapon.resource.icon1;
        tachie = figure.resource.image;
    }

    protected void SetAttributes(IFigureAttribute attribute, int skillPoint)
    {
        hp = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_HP, attribute.hp, HP_BAR_MAX);
        dmg = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_ATK, attribute.atk, ATTRIBUTE_BAR_MAX);
        speed = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_SPD, attribute.spd, ATTRIBUTE_BAR_MAX);
        defPhy = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_PHY, attribute.def, ATTRIBUTE_BAR_MAX);
        defMag = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_MAG, attribute.res, ATTRIBUTE_BAR_MAX);
        sp = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_SKILL_POINT, skillPoint, skillPoint);
    }
}
