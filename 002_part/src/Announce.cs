/// <summary>
/// The announcement (announce server): shown on the channels listed in channel (';'-separated);
/// a locked announcement cannot be closed.
/// </summary>
public class Announce
{
    public string title { get; set; }
    public string content { get; set; }
    public bool locked { get; set; }
    public string channel { get; set; }

    public Announce()
    {
    }
}
