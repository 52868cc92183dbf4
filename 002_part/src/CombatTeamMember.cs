/*
 * Holds one defender row of the combat team table, filled by SetValueForKey from the CSV loader.
 * DataHelper groups these rows by teamId, and enemy and skills resolve their references on each
 * read.
 */
using System.Collections.Generic;

/// <summary>
/// Combat team member table row: a defender of a site (teamId = Site.defenderTeamId) with its
/// enemy, level, star, grade, skills and cell.
/// </summary>
public class CombatTeamMember : IModel
{
    public int teamId { get; set; }
    public int enemyId { get; set; }
    public int instanceId { get; set; }
    public int level { get; set; }
    public int star { get; set; }
    public int grade { get; set; }
    public int[] skillIds { get; set; }
    public int x { get; set; }
    public int y { get; set; }

    public CombatTeamMember()
    {
    }

    public Enemy enemy
    {
        get { return DataHelper.GetEnemy(enemyId); }
    }

    public List<RoleSkill> skills
    {
        // An empty skills cell gives an empty list; an unknown id adds a null entry.
        get { return DataHelper.GetRoleSkills(skillIds); }
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "teamId": teamId = (int)val; break;
            case "enemyId": enemyId = (int)val; break;
            case "instanceId": instanceId = (int)val; break;
            case "level": level = (int)val; break;
            case "star": star = (int)val; break;
            case "grade": grade = (int)val; break;
            // The skills cell is a semicolon list such as "1;2;3" parsed by ToIntArray, which is
            // why the loader does not read it as an int column.
            case "skills": skillIds = DataHelper.ToIntArray(val.ToString()); break;
            case "x": x = (int)val; break;
            case "y": y = (int)val; break;
        }
    }
}
