using System;
using System.Collections.Generic;

/// <summary>
/// Task screen data: the actor's tasks grouped by task type (claimable first), their rewards,
/// the claim commands and the time left until the daily reset.
/// </summary>
public class TaskViewModel : ViewModel
{
    public TaskViewModel()
    {

    }

    public event Action RefreshTaskView;

    /// <summary>
    /// One page per task type, in type order (1 daily first).
    /// </summary>
    public List<List<TaskVO>> taskVOGroup = new List<List<TaskVO>>();

    /// <summary>
    /// Loads the tasks, then calls back to open the task view.
    /// </summary>
    public void OpenTask(Action callback)
    {
        HUDView.Show();
        GameUtil.LoadActorTasks(() =>
        {
            HUDView.Remove();
            if (GameData.actor.tasks != null)
                callback();
        });
    }

    /// <summary>
    /// Fills taskVOGroup with the accepted, claimable and claimed tasks of each type: claimable
    /// first, then accepted, then claimed, each by task id. Types without such tasks get no page.
    /// </summary>
    public void GroupedActorTask(IntJsonMap<IntJsonMap<ActorTask>> tasks)
    {
        taskVOGroup = new List<List<TaskVO>>();
        List<int> types = new List<int>(tasks.Keys);
        types.Sort();
        foreach (int type in types)
        {
            List<TaskVO> group = new List<TaskVO>();
            foreach (ActorTask actorTask in tasks[type].Values)
            {
                if (actorTask.status >= GameConstant.TASK_STATUS_ACCEPT && actorTask.status <= GameConstant.TASK_STATUS_AWARDED)
                    group.Add(TaskVO.Initialize(actorTask));
            }
            if (group.Count == 0)
                continue;
            group.Sort((a, b) =>
            {
                int result = StatusOrder(a.status).CompareTo(StatusOrder(b.status));
                return result != 0 ? result : a.taskId.CompareTo(b.taskId);
            });
            taskVOGroup.Add(group);
        }
    }

    private static int StatusOrder(int status)
    {
        switch (status)
        {
            case GameConstant.TASK_STATUS_COMPLETED:
                return 0;
            case GameConstant.TASK_STATUS_ACCEPT:
                return 1;
            default:
                return 2;
        }
    }

    /// <summary>
    /// The rewards of every claimable task.
    /// </summary>
    public List<AwardVO> GetAllCompleteTaskAwards()
    {
        List<AwardVO> awards = new List<AwardVO>();
        foreach (List<TaskVO> group in taskVOGroup)
        {
            foreach (TaskVO vo in group)
            {
                if (vo.status == GameConstant.TASK_STATUS_COMPLETED)
                    DataHelper.GetTask(vo.taskId).rewards.ForEach(reward => awards.Add(AwardVO.Initialize(reward)));
            }
        }
        return awards;
    }

    public void ClaimAllTaskAward(Action callback)
    {
        HUDView.Show();
        GameService.PickTaskAwards((response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<ActorTaskDashboard> result = response.message as Result<ActorTaskDashboard>;
                GameData.actor.tasks = result.result.tasks;
                if (RefreshTaskView != null)
                    RefreshTaskView();
                GameData.actor.Notify(GAME_CONST.TASK_STATUS_CHANGE, null);
                callback();
            }
        });
    }

    /// <summary>
    /// Claims one task: shows what it gave, then reloads the tasks and refreshes the view.
    /// </summary>
    public void ClaimTaskAward(int taskId)
    {
        HUDView.Show();
        GameService.PickTaskAward(taskId, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<ActorChanges> result = response.message as Result<ActorChanges>;
                GameUtil.ShowCombatAwards(GameUtil.InitializeCombatAcquisition(result.changes == null ? null : result.changes.acquisitions), null);
                GameUtil.LoadActorTasks(() =>
                {
                    if (RefreshTaskView != null)
                        RefreshTaskView();
                    GameData.actor.Notify(GAME_CONST.TASK_STATUS_CHANGE, null);
                });
            }
        });
    }

    /// <summary>
    /// Time left until the daily tasks reset at the next server midnight.
    /// </summary>
    public TimeSpan RemainingTime()
    {
        DateTime now = TimeUtil.ServerDate;
        return now.Date.AddDays(1) - now;
    }

    /// <summary>
    /// Reloads the tasks (after a reset) and regroups them.
    /// </summary>
    public void RefreshTaskDashboard(Action callback)
    {
        GameUtil.LoadActorTasks(() =>
        {
            GroupedActorTask(GameData.actor.tasks);
            callback();
        });
    }
}
