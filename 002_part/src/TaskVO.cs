/// <summary>
/// A task row of the task view: type (1 daily), status (1 accepted, 2 claimable, 3 claimed),
/// progress text and its window (server ms).
/// </summary>
public class TaskVO
{
    public int taskId { get; set; }
    public int type { get; set; }
    public int status { get; set; }
    public string progress { get; set; }
    public long acceptTime { get; set; }
    public long endTime { get; set; }

    public TaskVO()
    {
    }

    public static TaskVO Initialize(ActorTask actorTask)
    {
        TaskVO vo = new TaskVO();
        vo.taskId = actorTask.taskId;
        vo.type = actorTask.type;
        vo.status = actorTask.status;
        vo.progress = actorTask.progress;
        vo.acceptTime = actorTask.acceptTime;
        vo.endTime = actorTask.endTime;
        return vo;
    }
}
