/// <summary>
/// One member of a team: the actor hero and its config hero.
/// </summary>
public class ActorHeroTeamMember
{
    public long actorHeroId { get; set; }
    public int heroId { get; set; }

    public ActorHeroTeamMember()
    {
    }
}
