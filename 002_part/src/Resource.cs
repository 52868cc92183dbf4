/// <summary>
/// Resource table row, found by code: icon sprite, big image, script name (skills, tags) and Spine
/// animation name.
/// </summary>
public class Resource : IModel
{
    public string code { get; set; }
    public string icon1 { get; set; }
    public string image { get; set; }
    public string script { get; set; }
    public string animation { get; set; }

    public Resource()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "code": code = val.ToString(); break;
            case "icon1": icon1 = val.ToString(); break;
            case "image": image = val.ToString(); break;
            case "script": script = val.ToString(); break;
            case "animation": animation = val.ToString(); break;
        }
    }
}
