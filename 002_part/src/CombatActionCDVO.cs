/// <summary>
/// COMBAT_ACTION_SYNC_CD: unit id's ultimate cooldown is now cd of maxCd.
/// </summary>
public class CombatActionCDVO : CombatActionVO
{
    public CombatActionCDVO()
    {
    }
}
