/// <summary>
/// Progress a command made on a task (message topic "task"): the new status and the progress
/// before and after, as text ("1", "2").
/// </summary>
public class TaskChangeVO
{
    public int taskId { get; set; }
    public int currentStatus { get; set; }
    public string currentProgress { get; set; }
    public string lastProgress { get; set; }

    public TaskChangeVO()
    {
    }
}
