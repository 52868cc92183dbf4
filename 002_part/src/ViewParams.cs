/// <summary>
/// Display settings of a view.
/// </summary>
public class ViewParams
{
    public ViewType viewType = ViewType.NORMAL;
}
