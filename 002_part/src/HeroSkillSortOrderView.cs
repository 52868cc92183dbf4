/// <summary>
/// Picks which skill types the hero detail lists; the HeroChooseSortOrderView dialog with the
/// skill filter types. data is the current filter type; a tap posts GAME_CONST.HERO_SKILL_FILTER
/// with the new type, and HeroDetailViewModel closes this view.
/// uiComponents: buttons[0..7] one per filter type (in FILTER_TYPES order), buttons[8] close,
/// objs[0] selected mark.
/// </summary>
public class HeroSkillSortOrderView : HeroChooseSortOrderView
{
    public new const string UI_RES_NAME = "HeroSkillSortOrderPanel";

    private static readonly string[] FILTER_TYPES = {
        "SKILL_FILTER_TYPE_ALL", "SKILL_FILTER_TYPE_WEAPON", "SKILL_FILTER_TYPE_ULT", "SKILL_FILTER_TYPE_STUNT",
        "SKILL_FILTER_TYPE_A", "SKILL_FILTER_TYPE_B", "SKILL_FILTER_TYPE_C", "SKILL_FILTER_TYPE_S"
    };

    protected override string[] SortTypes
    {
        get { return FILTER_TYPES; }
    }

    protected override void Answer(string filterType)
    {
        GameData.actor.Notify(GAME_CONST.HERO_SKILL_FILTER, filterType);
    }
}
