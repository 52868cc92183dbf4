/// <summary>
/// Answer of summonHero: the slot summoned, the hero obtained and the record after it.
/// </summary>
public class ActorSummonHeroResult
{
    public int slot { get; set; }
    public ActorHero actorHero { get; set; }
    public ActorSummonRecord record { get; set; }

    public ActorSummonHeroResult()
    {
    }
}
