/// <summary>
/// Answer of arenaDuelDashboard / startDuelMatch / abortDuelMatch.
/// </summary>
public class ActorArenaDashboard
{
    public ArenaRecord record { get; set; }

    public ActorArenaDashboard()
    {
    }
}
