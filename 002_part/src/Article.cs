/// <summary>
/// Article table row (GameConstant.ARTICLE_TYPE_* in type).
/// </summary>
public class Article : IModel
{
    public int id { get; set; }
    public string name { get; set; }
    public int type { get; set; }
    public string description { get; set; }
    public string resourceCode { get; set; }

    public Article()
    {
    }

    /// <summary>
    /// Resolved on each read; a null resourceCode is looked up as the empty string, and an unknown
    /// code gives null.
    /// </summary>
    public Resource resource
    {
        get { return DataHelper.GetResource(resourceCode); }
    }

    public void SetValueForKey(string key, object val)
    {
        // Id and type arrive as boxed ints because the loader parses those columns as Int32; the
        // text fields take any value through ToString, and unknown keys are ignored.
        switch (key)
        {
            case "id": id = (int)val; break;
            case "name": name = val.ToString(); break;
            case "type": type = (int)val; break;
            case "description": description = val.ToString(); break;
            case "resourceCode": resourceCode = val.ToString(); break;
        }
    }
}
