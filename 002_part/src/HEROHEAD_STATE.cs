/// <summary>
/// How a HeroHeadSlot draws its hero head; the values are HeroHeadItem's show types.
/// </summary>
public static class HEROHEAD_STATE
{
    /// <summary>
    /// A member of a team shows its level.
    /// </summary>
    public const int IN_TEAM = HeroHeadItem.SHOW_TYPE_LEVEL;
}
