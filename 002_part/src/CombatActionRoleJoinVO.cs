/// <summary>
/// COMBAT_ACTION_ROLE_JOIN: roles of team teamId enter the map.
/// </summary>
public class CombatActionRoleJoinVO : CombatActionVO
{
    public CombatActionRoleJoinVO()
    {
    }
}
