/// <summary>
/// View model of the battle map; CombatManager drives the map directly, so no view calls a member
/// of it.
/// </summary>
public class BattleMapViewModel : ViewModel
{
    public BattleMapViewModel()
    {

    }
}
