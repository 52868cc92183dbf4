/// <summary>
/// Relays the HEROES_CHANGED notice to listeners of CombatTeamChanged, raising it only when a
/// handler is attached. GetLocalTeams hands out the local team data, and DispatchChange only
/// forwards to the base class.
/// </summary>
public class CombatTeamsViewModel : ViewModel
{
	public CombatTeamsViewModel()
	{
		
	}


    public event System.Action CombatTeamChanged;

    protected override void DispatchChange()
    {
        base.DispatchChange();
    }

    public override string[] InterestedNotifications()
    {
        return new string[] { "HEROES_CHANGED" };
    }

    public override void HandleNotification(Notice notice)
    {
        base.HandleNotification(notice);

        switch (notice.Name)
        {
            case "HEROES_CHANGED":
                if (CombatTeamChanged != null)
                    CombatTeamChanged();
                break;
        }
    }

    public LocalTeams GetLocalTeams()
    {
        return LocalTeams.GetLocalTeams();
    }
}
