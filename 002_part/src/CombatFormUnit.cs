/// <summary>
/// One hero of a CombatForm and its grid cell (0, 0 when the site's base decides).
/// </summary>
public class CombatFormUnit
{
    public long actorHeroId { get; set; }
    public int x { get; set; }
    public int y { get; set; }

    public CombatFormUnit()
    {
    }
}
