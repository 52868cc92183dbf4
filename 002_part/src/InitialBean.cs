/// <summary>
/// Game server answer to initialCall: the session, the server clock (ms) and the whole actor.
/// </summary>
public class InitialBean
{
    public Actor actor { get; set; }
    public string sessionId { get; set; }
    public long systemTime { get; set; }

    public InitialBean()
    {
    }
}
