/// <summary>
/// Which tab of the bottom navigation bar (MainButtonView) is current.
/// </summary>
public enum MainButtonType
{
    MAIN_OTHER,
    MAIN_CITY,
    MAIN_HERO,
    MAIN_SUMMON,
    MAIN_GUILD,
    MAIN_SETTING,
    MAIN_STORE
}
