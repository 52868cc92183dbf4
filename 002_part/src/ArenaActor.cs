using System.Collections.Generic;

/// <summary>
/// An arena opponent: the actor (id, name), its tier, its defending team and that team's heroes.
/// </summary>
public class ArenaActor
{
    public Actor actor { get; set; }
    public int arenaTier { get; set; }
    public ActorHeroTeam team { get; set; }
    public List<ArenaActorHero> heroes { get; set; }

    public ArenaActor()
    {
    }
}
