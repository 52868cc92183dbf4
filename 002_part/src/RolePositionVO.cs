/// <summary>
/// Where a unit stands after the player swapped positions before the battle
/// (CombatBridge.DoSwapSpacesJson).
/// </summary>
public class RolePositionVO
{
    public string id { get; set; }
    public int x { get; set; }
    public int y { get; set; }

    public RolePositionVO()
    {
    }
}
