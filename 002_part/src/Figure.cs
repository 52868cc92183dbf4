/// <summary>
/// What heroes and enemies share: weapon, arm (movement type), colour and their resources.
/// </summary>
public class Figure : IModel
{
    public int id { get; set; }
    public string name { get; set; }
    public int weapon { get; set; }
    public int arm { get; set; }
    public int color { get; set; }
    public string resourceCode { get; set; }

    public Figure()
    {
    }

    public RoleWeapon roleWeapon
    {
        // DataHelper keys weapons by weapon * 100 + color, so weapon 3 with colour 2 is looked up
        // as 302; null when no row matches.
        get { return DataHelper.GetRoleWeapon(weapon, color); }
    }

    public RoleArm roleArm
    {
        get { return DataHelper.GetRoleArm(arm); }
    }

    public Resource resource
    {
        // A null resourceCode is looked up as the empty string and gives null.
        get { return DataHelper.GetResource(resourceCode); }
    }

    /// <summary>
    /// Virtual, so a subclass can handle its own keys and call this for the shared ones; unknown
    /// keys are ignored.
    /// </summary>
    public virtual void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "id": id = (int)val; break;
            case "name": name = val.ToString(); break;
            case "weapon": weapon = (int)val; break;
            case "arm": arm = (int)val; break;
            case "color": color = (int)val; break;
            case "resourceCode": resourceCode = val.ToString(); break;
        }
    }
}
