/// <summary>
/// View model of the site list; no view calls a member of it.
/// </summary>
public class SiteViewModel : ViewModel
{
    public SiteViewModel()
    {

    }
}
