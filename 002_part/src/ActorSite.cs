/// <summary>
/// The actor's progress in a site: -1 locked, 0 open (StoryState.NEW_OPEN), 1 passed (Pass).
/// </summary>
public class ActorSite
{
    public const int Pass = 1;

    public int status { get; set; }

    public ActorSite()
    {
    }
}
