/// <summary>
/// A value that recovers over time, e.g. stamina: absoluteTime is the server ms when the next
/// point is due.
/// </summary>
public class ActorTimeAttribute
{
    public int actorId { get; set; }
    public string code { get; set; }
    public int value { get; set; }
    public long time { get; set; }
    public long absoluteTime { get; set; }

    public ActorTimeAttribute()
    {
    }
}
