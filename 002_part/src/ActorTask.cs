/// <summary>
/// The actor's state of a task (Actor.tasks[type][taskId]): status GameConstant.TASK_STATUS_*
/// (1 accepted, 2 claimable, 3 claimed), progress as text ("2"), and its time window (server ms).
/// </summary>
public class ActorTask
{
    public int taskId { get; set; }
    public int type { get; set; }
    public int status { get; set; }
    public string progress { get; set; }
    public long acceptTime { get; set; }
    public long endTime { get; set; }

    public ActorTask()
    {
    }
}
