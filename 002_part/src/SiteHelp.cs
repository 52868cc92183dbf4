/// <summary>
/// Site help table row: the help text key shown at the start of a round of a site.
/// </summary>
public class SiteHelp : IModel
{
    public int siteId { get; set; }
    public int round { get; set; }
    public string helpKey { get; set; }

    public SiteHelp()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "siteId": siteId = (int)val; break;
            case "round": round = (int)val; break;
            case "helpKey": helpKey = val.ToString(); break;
        }
    }
}
