using System.Collections.Generic;

/// <summary>
/// Attribute totals of a hero or an enemy, skill bonuses included.
/// A hero's stat = base + grow * (level - 1) / 10 + (star - 1) (twice that for hp) + grade,
/// plus the hp/atk/spd/def/res of its equipped skills.
/// </summary>
public class FigureAttribute : IFigureAttribute
{
    public int hp { get; set; }
    public int atk { get; set; }
    public int spd { get; set; }
    public int def { get; set; }
    public int res { get; set; }
    public int hpGrow { get; set; }
    public int atkGrow { get; set; }
    public int spdGrow { get; set; }
    public int defGrow { get; set; }
    public int resGrow { get; set; }

    public FigureAttribute()
    {
    }

    public FigureAttribute TransformFromActorHero(ActorHero ah)
    {
        Hero hero = ah.GetHero();
        int levels = ah.level - 1;
        int stars = ah.star - 1;
        hp = hero.hp + hero.hpGrow * levels / 10 + 2 * stars + ah.grade;
        atk = hero.atk + hero.atkGrow * levels / 10 + stars + ah.grade;
        spd = hero.spd + hero.spdGrow * levels / 10 + stars + ah.grade;
        def = hero.def + hero.defGrow * levels / 10 + stars + ah.grade;
        res = hero.res + hero.resGrow * levels / 10 + stars + ah.grade;
        hpGrow = hero.hpGrow;
        atkGrow = hero.atkGrow;
        spdGrow = hero.spdGrow;
        defGrow = hero.defGrow;
        resGrow = hero.resGrow;
        AddSkills(ah.GetEquippedSkills());
        return this;
    }

    public FigureAttribute TransformFromFigure(EnemyStar enemyStar, IEnumerable<RoleSkill> skills)
    {
        hp = enemyStar.hp;
        atk = enemyStar.atk;
        spd = enemyStar.spd;
        def = enemyStar.def;
        res = enemyStar.res;
        hpGrow = enemyStar.hpGrow;
        atkGrow = enemyStar.atkGrow;
        spdGrow = enemyStar.spdGrow;
        defGrow = enemyStar.defGrow;
        resGrow = enemyStar.resGrow;
        AddSkills(skills);
        return this;
    }

    /// <summary>
    /// Skill lists of generated enemies may hold nulls (no skill of the wanted star); they add nothing.
    /// </summary>
    private void AddSkills(IEnumerable<RoleSkill> skills)
    {
        if (skills == null)
        {
            return;
        }
        foreach (RoleSkill skill in skills)
        {
            if (skill == null)
            {
                continue;
            }
            hp += skill.hp;
            atk += skill.atk;
            spd += skill.spd;
            def += skill.def;
            res += skill.res;
        }
    }
}
