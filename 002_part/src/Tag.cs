/// <summary>
/// Tag table row: a battle tag and the script that implements it (CombatInitTag).
/// </summary>
public class Tag : IModel
{
    public int id { get; set; }
    public string resourceCode { get; set; }

    public Tag()
    {
    }

    public Resource resource
    {
        get { return DataHelper.GetResource(resourceCode); }
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "id": id = (int)val; break;
            case "resourceCode": resourceCode = val.ToString(); break;
        }
    }
}
