/// <summary>
/// ActorSite.status of a site open and not passed yet.
/// </summary>
public static class StoryState
{
    public const int NEW_OPEN = GameConstant.ACTOR_SITE_STATUS_OPEN;
}
