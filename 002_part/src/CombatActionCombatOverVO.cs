/// <summary>
/// COMBAT_ACTION_COMBAT_OVER: status 1 victory, 2 defeat.
/// </summary>
public class CombatActionCombatOverVO : CombatActionVO
{
    public CombatActionCombatOverVO()
    {
    }
}
