using System.Collections.Generic;

/// <summary>
/// Answer of finishSiteCombat: the outcome, the rewards shown after the battle (rewards and bonus),
/// and the daily values to copy into the actor.
/// </summary>
public class SiteCombatResult
{
    public const int VICTORY = 1;

    public int status { get; set; }
    public List<Acquisition> rewards { get; set; }
    public List<Acquisition> bonus { get; set; }
    public object dailyValue { get; set; }

    public SiteCombatResult()
    {
    }
}
