/// <summary>
/// COMBAT_ACTION_SYNC_EXP: unit id now has exp of nextExp; isUpLevel when it gained a level.
/// </summary>
public class CombatActionSyncExpVo : CombatActionVO
{
    public CombatActionSyncExpVo()
    {
    }
}
