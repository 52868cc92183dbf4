/// <summary>
/// Award type of a hero as the task views test it (GameConstant.ACQUISITION_TARGET_TYPE_HERO).
/// </summary>
public enum RoleType
{
    HERO = GameConstant.ACQUISITION_TARGET_TYPE_HERO
}
