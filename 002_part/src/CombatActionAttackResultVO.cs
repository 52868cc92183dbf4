/// <summary>
/// COMBAT_ACTION_TRAP: data predicts an attack (data[0] the striker, data[1] the one struck).
/// </summary>
public class CombatActionAttackResultVO : CombatActionVO
{
    public CombatActionAttackResultVO()
    {
    }
}
