/// <summary>
/// A hero head in the hero lists and teams: identity, level, star, grade, icons, favourite lock,
/// the five attributes and their sum; isChoose / isClick / isCross are the list's selection state.
/// </summary>
public class HeroHeadVO
{
    public long instanceId { get; set; }
    public int prototypeId { get; set; }
    public int level { get; set; }
    public int star { get; set; }
    public int grade { get; set; }
    public int armType { get; set; }
    public string headIcon { get; set; }
    public string weaponIcon { get; set; }
    public bool locked { get; set; }
    public int totalValue { get; set; }
    public AttributeVO hp { get; set; }
    public AttributeVO dmg { get; set; }
    public AttributeVO speed { get; set; }
    public AttributeVO defPhy { get; set; }
    public AttributeVO defMag { get; set; }
    public bool isChoose { get; set; }
    public bool isClick { get; set; }
    public bool isCross { get; set; }

    public HeroHeadVO()
    {
    }

    public static HeroHeadVO TransformActorHero(long actorHeroId)
    {
        return TransformActorHeroToHeroHeadVO(GameData.actor.GetActorHero(actorHeroId));
    }

    /// <summary>
    /// Uses the hero's cached attribute totals (computed when missing).
    /// </summary>
    public static HeroHeadVO TransformActorHeroToHeroHeadVO(ActorHero ah)
    {
        if (ah.figureRoleVo == null)
        {
            ah.figureRoleVo = ah.CalculateTotalAttributes();
        }
        return Transform(ah, ah.figureRoleVo);
    }

    /// <summary>
    /// Computes the attributes again, for a hero changed for a preview (e.g. one more star).
    /// </summary>
    public static HeroHeadVO TransActorHeroAndChangeAttributes(ActorHero ah)
    {
        return Transform(ah, ah.CalculateTotalAttributes());
    }

    /// <summary>
    /// A config hero at a star (award previews), at level 1.
    /// </summary>
    public static HeroHeadVO TransformHero(Hero hero, int star)
    {
        ActorHero ah = FigureVO.CreatePreviewHero(hero, star);
        return Transform(ah, ah.CalculateTotalAttributes());
    }

    private static HeroHeadVO Transform(ActorHero ah, FigureAttribute attribute)
    {
        Hero hero = ah.GetHero();
        HeroHeadVO vo = new HeroHeadVO();
        vo.instanceId = ah.id;
        vo.prototypeId = hero.id;
        vo.level = ah.level;
        vo.star = ah.star;
        vo.grade = ah.grade;
        vo.armType = hero.arm;
        vo.headIcon = hero.resource.icon1;
        vo.weaponIcon = hero.roleWeapon.resource.icon1;
        vo.locked = ah.locked;
        vo.hp = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_HP, attribute.hp, FigureVO.HP_BAR_MAX);
        vo.dmg = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_ATK, attribute.atk, FigureVO.ATTRIBUTE_BAR_MAX);
        vo.speed = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_SPD, attribute.spd, FigureVO.ATTRIBUTE_BAR_MAX);
        vo.defPhy = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_PHY, attribute.def, FigureVO.ATTRIBUTE_BAR_MAX);
        vo.defMag = AttributeVO.Initialize(GameConstant.ROLE_ATTRIBUTE_TYPE_MAG, attribute.res, FigureVO.ATTRIBUTE_BAR_MAX);
        vo.totalValue = attribute.hp + attribute.atk + attribute.spd + attribute.def + attribute.res;
        return vo;
    }
}
