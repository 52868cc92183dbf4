using System.Collections.Generic;

/// <summary>
/// Site map table row: grid size, tile types (data, ';'-separated, row by row), the cells of the
/// attacking heroes in form order, and the defender cells with the rule for generated enemies.
/// </summary>
public class SiteMap : IModel
{
    public int id { get; set; }
    public int width { get; set; }
    public int height { get; set; }
    public string data { get; set; }
    public List<Vector7> attackerBase { get; set; }
    public List<Vector7> defenderBase { get; set; }

    public SiteMap()
    {
    }

    /// <summary>
    /// The defending units of a team, from its combat team member rows.
    /// </summary>
    public List<CombatInitRole> GetCombatTeamMembers(int teamId)
    {
        return DataHelper.GetCombatTeamMembers(teamId).ConvertAll(member => new CombatInitRole().TransformFromCombatTeamMember(member));
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "id": id = (int)val; break;
            case "width": width = (int)val; break;
            case "height": height = (int)val; break;
            case "data": data = val.ToString(); break;
            case "attackerBase": attackerBase = Vector7.ParseList(val.ToString()); break;
            case "defenderBase": defenderBase = Vector7.ParseList(val.ToString()); break;
        }
    }
}
