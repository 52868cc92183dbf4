/// <summary>
/// Answer of actorTasks / pickTaskAwards: every task of the actor, by type then task id.
/// </summary>
public class ActorTaskDashboard
{
    public IntJsonMap<IntJsonMap<ActorTask>> tasks { get; set; }

    public ActorTaskDashboard()
    {
    }
}
