/// <summary>
/// AwardVO.awardType of a hero (GameConstant.ACQUISITION_TARGET_TYPE_HERO).
/// </summary>
public enum AwardType
{
    HERO = GameConstant.ACQUISITION_TARGET_TYPE_HERO
}
