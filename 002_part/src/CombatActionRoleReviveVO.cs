/// <summary>
/// COMBAT_ACTION_RESURRECTION (31): the units ids come back to life.
/// </summary>
public class CombatActionRoleReviveVO : CombatActionVO
{
    public CombatActionRoleReviveVO()
    {
    }
}
