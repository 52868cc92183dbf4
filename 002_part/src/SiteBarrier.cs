/// <summary>
/// A blocked cell of a battle map (CombatInitMap.block holds a JSON list of them).
/// </summary>
public class SiteBarrier
{
    public int x { get; set; }
    public int y { get; set; }
    public int type { get; set; }

    public SiteBarrier()
    {
    }
}
