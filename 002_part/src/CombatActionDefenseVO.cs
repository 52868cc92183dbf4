/// <summary>
/// COMBAT_ACTION_DEFENSE: unit id defends (ends its action in place).
/// </summary>
public class CombatActionDefenseVO : CombatActionVO
{
    public CombatActionDefenseVO()
    {
    }
}
