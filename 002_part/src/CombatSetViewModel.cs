/// <summary>
/// In-battle menu data: the detail of the site being fought.
/// </summary>
public class CombatSetViewModel : ViewModel
{
    public CombatSetViewModel()
    {

    }

    /// <summary>
    /// The site's detail with its victory conditions as text (the menu shows them and looks for
    /// the "Nonitem" one among them).
    /// </summary>
    public SiteDetailVO GetSiteDetailVo(int siteId)
    {
        SiteDetailVO vo = SiteDetailVO.Initialize(siteId);
        vo.victoryConditions = vo.victoryConditions.ConvertAll(key => Game.LOC_TEXT(key, vo.roundLimit));
        return vo;
    }
}
