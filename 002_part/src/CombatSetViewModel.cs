/// <summary>
/// In-battle menu data: the detail of the site being fought.
/// </summary>
public class CombatSetViewModel : ViewModel
{
    public CombatSetViewModel()
    {

    }

    public SiteDetailVO GetSiteDetailVo(int siteId)
    {
        return SiteDetailVO.Initialize(siteId);
    }
}
