using System.Collections.Generic;

/// <summary>
/// Answer of arenaDuel: the outcome (1 win), the rewards, the score change and the new dashboard.
/// </summary>
public class ArenaDuelCombatResult
{
    public int status { get; set; }
    public List<Acquisition> rewards { get; set; }
    public int scoreChange { get; set; }
    public ActorArenaDashboard dashboard { get; set; }

    public ArenaDuelCombatResult()
    {
    }
}
