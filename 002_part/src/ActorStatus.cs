/// <summary>
/// Client progress kept by the server as the JSON text Actor.status; guideIndex -1 means the
/// tutorial is finished.
/// </summary>
public class ActorStatus
{
    public int guideIndex { get; set; }

    public ActorStatus()
    {
    }
}
