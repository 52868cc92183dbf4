/// <summary>
/// An event running for the actor (answer of myEvents).
/// </summary>
public class ActorEvent
{
    public EventInfo @event { get; set; }

    public ActorEvent()
    {
    }
}
