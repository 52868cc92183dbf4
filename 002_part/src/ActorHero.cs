using System.Collections.Generic;

/// <summary>
/// An owned hero (Actor.heroes; the answer of the hero commands). heroId is the config hero,
/// exp the progress inside the current level, skills the hero's skills keyed by skill id.
/// </summary>
public class ActorHero
{
    public long id { get; set; }
    public int actorId { get; set; }
    public int heroId { get; set; }
    public int characterId { get; set; }
    public int exp { get; set; }
    public int level { get; set; }
    public int star { get; set; }
    public int grade { get; set; }
    public int sp { get; set; }
    public bool locked { get; set; }
    public IntJsonMap<ActorHeroSkill> skills { get; set; }
    /// <summary>
    /// Cached attribute totals (CalculateTotalAttributes); null means not computed yet.
    /// </summary>
    public FigureAttribute figureRoleVo { get; set; }

    public ActorHero()
    {
    }

    public Hero GetHero()
    {
        return DataHelper.GetHero(heroId);
    }

    /// <summary>
    /// Experience row of the current level (cumulative experience needed to reach it).
    /// </summary>
    public HeroExpRequire GetHeroExpRequire()
    {
        return DataHelper.GetHeroExpRequire(level);
    }

    /// <summary>
    /// Cost of advancing from the current star; null at the highest star.
    /// </summary>
    public HeroAdvance GetHeroAdvance()
    {
        return DataHelper.GetHeroAdvance(star);
    }

    public List<RoleSkill> GetEquippedSkills()
    {
        List<RoleSkill> roleSkills = new List<RoleSkill>();
        if (skills == null)
        {
            return roleSkills;
        }
        foreach (KeyValuePair<int, ActorHeroSkill> item in skills)
        {
            if (item.Value.status == SkillState.EQUIPPED)
            {
                roleSkills.Add(DataHelper.GetRoleSkill(item.Key));
            }
        }
        return roleSkills;
    }

    /// <summary>
    /// Status of one of the hero's skills (SkillState); 0 when the hero does not have it.
    /// </summary>
    public int GetSkillStatus(int skillId)
    {
        ActorHeroSkill skill = skills == null ? null : skills[skillId];
        return skill == null ? 0 : skill.status;
    }

    public FigureAttribute CalculateTotalAttributes()
    {
        return new FigureAttribute().TransformFromActorHero(this);
    }

    /// <summary>
    /// Member-wise copy for previews; the skills map is shared with the original.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
