/*
 * Holds one row of the enemy star table, filled through SetValueForKey by the CSV loader.
 * DataHelper keys these rows by enemyId * 100 + star, so enemy 12 at star 3 is found under 1203.
 */
using System.Collections.Generic;

/// <summary>
/// Enemy star table row: an enemy's attributes at one star, the skills it always has and how
/// many skills it carries in all.
/// </summary>
public class EnemyStar : IModel
{
    public int enemyId { get; set; }
    public int star { get; set; }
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
    public int[] exclusiveSkillIds { get; set; }
    public int skillAmount { get; set; }

    public EnemyStar()
    {
    }

    public List<RoleSkill> exclusiveSkills
    {
        // A fresh list on every read; an empty exclusiveSkills cell gives an empty list.
        get { return DataHelper.GetRoleSkills(exclusiveSkillIds); }
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "enemyId": enemyId = (int)val; break;
            case "star": star = (int)val; break;
            case "hp": hp = (int)val; break;
            case "atk": atk = (int)val; break;
            case "spd": spd = (int)val; break;
            case "def": def = (int)val; break;
            case "res": res = (int)val; break;
            case "hpGrow": hpGrow = (int)val; break;
            case "atkGrow": atkGrow = (int)val; break;
            case "spdGrow": spdGrow = (int)val; break;
            case "defGrow": defGrow = (int)val; break;
            case "resGrow": resGrow = (int)val; break;
            // The only column the loader does not parse as Int32, since it holds a
            // semicolon-separated id list; every other case needs a boxed int.
            case "exclusiveSkills": exclusiveSkillIds = DataHelper.ToIntArray(val.ToString()); break;
            case "skillAmount": skillAmount = (int)val; break;
        }
    }
}
