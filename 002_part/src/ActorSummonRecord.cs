using System.Collections.Generic;

/// <summary>
/// The actor's summon state for a focus (summonDashboard, startSummon): whether the next summon
/// is free, the colours of the orbs of the running round (slot order) and the slots already
/// summoned.
/// </summary>
public class ActorSummonRecord
{
    public int summonFocusId { get; set; }
    public bool freeSummon { get; set; }
    public List<int> slots { get; set; }
    public List<int> picked { get; set; }

    public ActorSummonRecord()
    {
    }
}
