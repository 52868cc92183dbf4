/// <summary>
/// ActorTask.status of a task accepted and not finished yet.
/// </summary>
public static class TaskState
{
    public const int UN_FINISH = GameConstant.TASK_STATUS_ACCEPT;
}
