/// <summary>
/// COMBAT_ACTION_NEW_ROUND / NEW_DEFENSE_ROUND: round is the round that starts.
/// </summary>
public class CombatActionNewRoundVO : CombatActionVO
{
    public CombatActionNewRoundVO()
    {
    }
}
