/// <summary>
/// ActorTask.status that lights the task red point (MainCityViewModel.CheckTask): a task done
/// whose reward is not taken yet, GameConstant.TASK_STATUS_COMPLETED.
/// </summary>
public static class TaskState
{
    public const int COMPLETED = GameConstant.TASK_STATUS_COMPLETED;
}
