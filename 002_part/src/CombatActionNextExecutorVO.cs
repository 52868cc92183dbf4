/// <summary>
/// COMBAT_ACTION_NEXT_EXECUTOR: teamId (a COMBAT_TEAM_TYPE) plays now; executors are its units that may still act, ranges every living unit's areas.
/// </summary>
public class CombatActionNextExecutorVO : CombatActionVO
{
    public CombatActionNextExecutorVO()
    {
    }
}
