/// <summary>
/// COMBAT_ACTION_MOVE: unit id walks path (cells in order, last = destination).
/// </summary>
public class CombatActionMoveVO : CombatActionVO
{
    public CombatActionMoveVO()
    {
    }
}
