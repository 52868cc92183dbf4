/// <summary>
/// Site dialogue table row: one line of a site's dialogue of a type (1 before the battle, 2 battle
/// start, 3 victory, 4 after victory), in sn order, with the scene it plays in.
/// </summary>
public class SiteDialogue : IModel
{
    public int siteId { get; set; }
    public int type { get; set; }
    public int sn { get; set; }
    public string scene { get; set; }
    public string name { get; set; }
    public string portrait { get; set; }
    public string dialogue { get; set; }

    public SiteDialogue()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "siteId": siteId = (int)val; break;
            case "type": type = (int)val; break;
            case "sn": sn = (int)val; break;
            case "scene": scene = val.ToString(); break;
            case "name": name = val.ToString(); break;
            case "portrait": portrait = val.ToString(); break;
            case "dialogue": dialogue = val.ToString(); break;
        }
    }
}
