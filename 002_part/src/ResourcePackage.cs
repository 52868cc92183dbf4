/// <summary>
/// A downloadable package listed by the resource server: its name, kind, version and address.
/// </summary>
public class ResourcePackage
{
    public string name { get; set; }
    public string type { get; set; }
    public string version { get; set; }
    public string uri { get; set; }

    public ResourcePackage()
    {
    }
}
