using System.Collections.Generic;

/// <summary>
/// A player operation recorded in a combat report and replayed to resume a battle: type 1 move,
/// 2 attack, 3 end round, 4 swap positions, 5 surrender, 6 revive; roleId acts from tp to / on
/// targetTp; positions for a swap.
/// </summary>
public class UserOperation
{
    public int type { get; set; }
    public string roleId { get; set; }
    public Vector5 tp { get; set; }
    public Vector5 targetTp { get; set; }
    public List<RolePositionVO> positions { get; set; }

    public UserOperation()
    {
    }
}
