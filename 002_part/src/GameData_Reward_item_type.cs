/// <summary>
/// Reward item type of a hero as TaskItem tests it (GameConstant.ACQUISITION_TARGET_TYPE_HERO).
/// </summary>
public enum GameData_Reward_item_type
{
    Hero = GameConstant.ACQUISITION_TARGET_TYPE_HERO
}
