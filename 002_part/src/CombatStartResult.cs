/// <summary>
/// Answer of startSiteCombat (also built locally for arena and tutorial battles): the combat id,
/// what the battle starts from, and the stamina left after paying for it.
/// </summary>
public class CombatStartResult
{
    public long combatId { get; set; }
    public CombatInitData initData { get; set; }
    public ActorTimeAttribute stamina { get; set; }

    public CombatStartResult()
    {
    }
}
