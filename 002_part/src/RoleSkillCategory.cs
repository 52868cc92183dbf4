using System.Collections.Generic;

/// <summary>
/// Role skill category table row: a skill and which weapons, colours and arms may carry it;
/// skills holds its levels keyed 1..n (filled from the role_skill table).
/// </summary>
public class RoleSkillCategory : IModel
{
    public int id { get; set; }
    public int skillType { get; set; }
    public int[] weapons { get; set; }
    public int[] colors { get; set; }
    public int[] arms { get; set; }
    public Dictionary<int, RoleSkill> skills { get; set; }

    public RoleSkillCategory()
    {
        skills = new Dictionary<int, RoleSkill>();
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "id": id = (int)val; break;
            case "skillType": skillType = (int)val; break;
            case "weapons": weapons = DataHelper.ToIntArray(val.ToString()); break;
            case "colors": colors = DataHelper.ToIntArray(val.ToString()); break;
            case "arms": arms = DataHelper.ToIntArray(val.ToString()); break;
        }
    }
}
