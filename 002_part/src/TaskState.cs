/// <summary>
/// ActorTask.status that lights the task red point (MainCityViewModel.CheckTask): a task done
/// whose reward is not taken yet (its claim unfinished), GameConstant.TASK_STATUS_COMPLETED.
/// </summary>
public static class TaskState
{
    public const int UN_FINISH = GameConstant.TASK_STATUS_COMPLETED;
}
