/// <summary>
/// Role skill table row: one level of a skill category. skillType is CombatConstant.SKILL_TYPE_*,
/// sp the skill points it costs to learn, preSkill the skills that must be learned first.
/// </summary>
public class RoleSkill : IModel
{
    public int id { get; set; }
    public int categoryId { get; set; }
    public int level { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public int skillType { get; set; }
    public int hp { get; set; }
    public int atk { get; set; }
    public int power { get; set; }
    public int def { get; set; }
    public int res { get; set; }
    public int spd { get; set; }
    public int cd { get; set; }
    public int range { get; set; }
    public int sp { get; set; }
    public string parameters { get; set; }
    public int[] preSkill { get; set; }
    public string resourceCode { get; set; }

    public RoleSkill()
    {
    }

    public Resource resource
    {
        // DataHelper.GetResource runs on every read of this property, so a changed resourceCode
        // shows at once.
        get { return DataHelper.GetResource(resourceCode); }
    }

    public void SetValueForKey(string key, object val)
    {
        // Keys must match exactly, case included, and an unknown key leaves the row unchanged.
        switch (key)
        {
            // Every int column unboxes with (int)val, so val must be a boxed int; a boxed long, a
            // string or null throws.
            case "id": id = (int)val; break;
            case "categoryId": categoryId = (int)val; break;
            case "level": level = (int)val; break;
            case "name": name = val.ToString(); break;
            case "description": description = val.ToString(); break;
            case "skillType": skillType = (int)val; break;
            case "hp": hp = (int)val; break;
            case "atk": atk = (int)val; break;
            case "power": power = (int)val; break;
            case "def": def = (int)val; break;
            case "res": res = (int)val; break;
            case "spd": spd = (int)val; break;
            case "cd": cd = (int)val; break;
            case "range": range = (int)val; break;
            case "sp": sp = (int)val; break;
            // An empty value is stored as null, so a reader can test parameters for null alone,
            // while name and description keep an empty string; a null val throws on ToString
            // before the test.
            case "parameters": parameters = string.IsNullOrEmpty(val.ToString()) ? null : val.ToString(); break;
            // The column arrives as text and is turned into ints by DataHelper.ToIntArray;
            // whatever that returns for an empty column is stored unchanged.
            case "preSkill": preSkill = DataHelper.ToIntArray(val.ToString()); break;
            case "resourceCode": resourceCode = val.ToString(); break;
        }
    }
}
