/// <summary>
/// COMBAT_ACTION_SYNC: unit id now has hp (0 or less: dead) and stands on point.
/// </summary>
public class CombatActionSyncVO : CombatActionVO
{
    public CombatActionSyncVO()
    {
    }
}
