using System.Collections.Generic;

/// <summary>
/// A cell of a site map with the rule for the enemy generated there: role type (0 any,
/// CombatConstant.COMBAT_ROLE_TYPE_MINI / _HERO), arm (0 any), star and level range (0 = defaults).
/// Written in the site_map table as "x:y:type:star:minlv:maxlv:arms", ';' between cells.
/// </summary>
public class Vector7 : Vector5
{
    public int star { get; set; }
    public int minlv { get; set; }
    public int maxlv { get; set; }
    public int arms { get; set; }

    public Vector7()
    {
    }

    public static List<Vector7> ParseList(string value)
    {
        List<Vector7> list = new List<Vector7>();
        if (string.IsNullOrEmpty(value))
        {
            return list;
        }
        foreach (string cell in value.Split(';'))
        {
            int[] v = DataHelper.ToIntArray(cell, ':');
            Vector7 point = new Vector7();
            point.x = v[0];
            point.y = v[1];
            point.type = v.Length > 2 ? v[2] : 0;
            point.star = v.Length > 3 ? v[3] : 0;
            point.minlv = v.Length > 4 ? v[4] : 0;
            point.maxlv = v.Length > 5 ? v[5] : 0;
            point.arms = v.Length > 6 ? v[6] : 0;
            list.Add(point);
        }
        return list;
    }
}
