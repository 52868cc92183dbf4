/// <summary>
/// Currency table row (21 crystal, 91 gold).
/// </summary>
public class Currency : IModel
{
    public int id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public string resourceCode { get; set; }

    public Currency()
    {
    }

    /// <summary>
    /// Resolved on each read; an unknown or null resourceCode gives null.
    /// </summary>
    public Resource resource
    {
        get { return DataHelper.GetResource(resourceCode); }
    }

    public void SetValueForKey(string key, object val)
    {
        // Only id arrives as a boxed int, since the loader parses just that column as Int32;
        // unknown keys are ignored.
        switch (key)
        {
            case "id": id = (int)val; break;
            case "name": name = val.ToString(); break;
            case "description": description = val.ToString(); break;
            case "resourceCode": resourceCode = val.ToString(); break;
        }
    }
}
