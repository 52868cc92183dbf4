/// <summary>
/// Help tip table row: one page of a help type (GameConstant.HELP_*), with an optional picture.
/// </summary>
public class HelpTip : IModel
{
    public string type { get; set; }
    public int sn { get; set; }
    public string description { get; set; }
    public string resourceCode { get; set; }

    public HelpTip()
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
            case "type": type = val.ToString(); break;
            case "sn": sn = (int)val; break;
            case "description": description = val.ToString(); break;
            case "resourceCode": resourceCode = val.ToString(); break;
        }
    }
}
