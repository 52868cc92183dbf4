/// <summary>
/// An event page: order, image address (may hold the language placeholder) and the path a tap
/// follows ("openUrl;&lt;url&gt;").
/// </summary>
public class EventInfo
{
    public int id { get; set; }
    public int sn { get; set; }
    public string imageUrl { get; set; }
    public string path { get; set; }

    public EventInfo()
    {
    }
}
