/// <summary>
/// Role weapon table row, found by weapon type and colour: how the weapon attacks and its icon.
/// </summary>
public class RoleWeapon : IModel
{
    /// <summary>
    /// There is no id column: weapon together with color is what tells rows apart.
    /// </summary>
    public int weapon { get; set; }
    public int color { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public int attackType { get; set; }
    public int attackRange { get; set; }
    public string resourceCode { get; set; }

    public RoleWeapon()
    {
    }

    public Resource resource
    {
        // DataHelper.GetResource runs on every read; nothing is cached.
        get { return DataHelper.GetResource(resourceCode); }
    }

    public void SetValueForKey(string key, object val)
    {
        // Keys must match exactly, case included, and an unknown key is ignored.
        switch (key)
        {
            // (int)val unboxes, so val must be a boxed int; a boxed long throws
            // InvalidCastException.
            case "weapon": weapon = (int)val; break;
            case "color": color = (int)val; break;
            case "name": name = val.ToString(); break;
            case "description": description = val.ToString(); break;
            case "attackType": attackType = (int)val; break;
            case "attackRange": attackRange = (int)val; break;
            case "resourceCode": resourceCode = val.ToString(); break;
        }
    }
}
