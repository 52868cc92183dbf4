/// <summary>
/// Hero skill table row: a skill a hero can learn from the given star, and its level in its category.
/// </summary>
public class HeroSkillLevel : IModel
{
    public int heroId { get; set; }
    public int skillId { get; set; }
    public int requiredStar { get; set; }
    public int skillLevel { get; set; }

    public HeroSkillLevel()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "heroId": heroId = (int)val; break;
            case "skillId": skillId = (int)val; break;
            case "requiredStar": requiredStar = (int)val; break;
        }
    }
}
