using System.Collections.Generic;

/// <summary>
/// One skill category a hero can learn, with the levels it offers keyed by skill id.
/// </summary>
public class HeroSkill
{
    public int categoryId { get; set; }
    public Dictionary<int, HeroSkillLevel> skills { get; set; }

    public HeroSkill()
    {
        skills = new Dictionary<int, HeroSkillLevel>();
    }

    public Dictionary<int, HeroSkillLevel> GetSkills()
    {
        return skills;
    }
}
