/// <summary>
/// The tabs of the hero screen (MainHeroView).
/// </summary>
public enum HeroViewType
{
    formation,
    upgrade,
    advance,
    merge,
    evolution
}
