/// <summary>
/// COMBAT_ACTION_COMBAT_START: the battle begins (no fields).
/// </summary>
public class CombatActionCombatStartVO : CombatActionVO
{
    public CombatActionCombatStartVO()
    {
    }
}
