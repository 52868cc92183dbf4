/*
 * Holds one hero's table values. SetValueForKey stores each column it knows and hands any other
 * key to Figure's handling. FigureAttribute.TransformFromActorHero reads the base and growth
 * fields, and FigureVO.CreatePreviewHero walks heroSkills.
 */
using System.Collections.Generic;

/// <summary>
/// Hero table row: base attributes at level 1 and one star, growth per level (tenths of a point),
/// and the hero's skills by skill category (filled from the hero_skill table).
/// </summary>
public class Hero : Figure
{
    public string title { get; set; }
    public string description { get; set; }
    public int evolution { get; set; }
    public int hp { get; set; }
    public int atk { get; set; }
    public int spd { get; set; }
    public int def { get; set; }
    public int res { get; set; }
    /// <summary>
    /// Growth is applied with integer division in FigureAttribute: hpGrow 15 at level 5 adds 15 * 4
    /// / 10 = 6.
    /// </summary>
    public int hpGrow { get; set; }
    public int atkGrow { get; set; }
    public int spdGrow { get; set; }
    public int defGrow { get; set; }
    public int resGrow { get; set; }
    public Dictionary<int, HeroSkill> heroSkills { get; set; }

    public Hero()
    {
        // Starts empty so a hero without skills still gives an empty walk in CreatePreviewHero,
        // which equips nothing.
        heroSkills = new Dictionary<int, HeroSkill>();
    }

    public override void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "title": title = val.ToString(); break;
            case "description": description = val.ToString(); break;
            // Unboxing needs val to be a boxed int; any other type throws InvalidCastException.
            case "evolution": evolution = (int)val; break;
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
            default: base.SetValueForKey(key, val); break;
        }
    }
}
