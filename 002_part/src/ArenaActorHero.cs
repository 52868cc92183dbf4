/// <summary>
/// A hero of an arena opponent (ArenaActor.heroes), built into the defending team like an own hero.
/// </summary>
public class ArenaActorHero : ActorHero
{
    public ArenaActorHero()
    {
    }
}
