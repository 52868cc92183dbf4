/// <summary>
/// Role evolution table row (the hero's evolution stage shown in the hero detail).
/// </summary>
public class RoleEvolution : IModel
{
    public int id { get; set; }
    public string name { get; set; }
    public string description { get; set; }

    public RoleEvolution()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "id": id = (int)val; break;
            case "name": name = val.ToString(); break;
            case "description": description = val.ToString(); break;
        }
    }
}
