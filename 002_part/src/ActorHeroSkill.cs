/// <summary>
/// One skill of an owned hero: its category and level in that category, and its SkillState.
/// </summary>
public class ActorHeroSkill
{
    public int skillId { get; set; }
    public int skillCategoryId { get; set; }
    public int skillLevel { get; set; }
    public int status { get; set; }

    public ActorHeroSkill()
    {
    }
}
