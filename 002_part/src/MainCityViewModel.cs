/*
 * Drives the main city red dots and the opening sequence of popups. Stamina changes redispatch the
 * view model, task and mail status changes raise TaskRedPoint and MailRedPoint, and closing the
 * activity, check-in or special check-in view ends the current QueueAction step. The
 * Check*RedPoint methods decide whether a dot should show and report it through a callback. They
 * use an unread mail from a server request, a NEW_OPEN site in cached chapters, or a completed
 * task. FirstEnterMainCityCheck queues the activity check and, when check-in is possible, the
 * check-in view. Each step ends when its view closes or, for activities, when none exist.
 */
using System;
using System.Collections.Generic;

public class MainCityViewModel : ViewModel
{
    public MainCityViewModel()
    {
  
    }
    public event System.Action MailRedPoint;//邮件红点
    public event System.Action TaskRedPoint;//任务红点
    
    /// <summary>
    /// These calls pass straight to GameService with no callback or local data update.
    /// </summary>
    public void AddHero(int heroId, int star)
    {
        GameService.AddHero(heroId, star);
    }
    public void AddArticle(int articleId, int amount)
    {
        GameService.AddArticle(articleId, amount);
    }

    public override string[] InterestedNotifications()
    {
        return new string[] {
        GAME_CONST.STAMINA_CHANGED,
        GAME_CONST.TASK_STATUS_CHANGE,
        GAME_CONST.MAIL_STATUS_CHANGE,
        GAME_CONST.ACTIVITY_VIEW_CLOSE,
        GAME_CONST.CHECKIN_VIEW_CLOSE,
        GAME_CONST.SPECIAL_CHECKIN_VIEW_CLOSE
        };
    }

    public override void HandleNotification(Notice notice)
    {
        base.HandleNotification(notice);

        switch (notice.Name)
        {
            case GAME_CONST.STAMINA_CHANGED:
                DispatchChange();
                break;

            case GAME_CONST.TASK_STATUS_CHANGE:
                if (TaskRedPoint != null)
                    TaskRedPoint();
                break;

            case GAME_CONST.MAIL_STATUS_CHANGE:
                if (MailRedPoint != null)
                    MailRedPoint();
                break;
            // All three close notices call QueueOver, ending the current QueueAction step.
            case GAME_CONST.ACTIVITY_VIEW_CLOSE:
            case GAME_CONST.CHECKIN_VIEW_CLOSE:
            case GAME_CONST.SPECIAL_CHECKIN_VIEW_CLOSE:
                QueueOver();
                break;
        }
    }

    /// <summary>
    /// 获取邮件红点数据
    /// </summary>
    public void CheckMailRedPoint(System.Action<bool> callBack)
    {
        bool isShow = false;
        GameService.MailBox((response) =>
        {
            // callBack runs only when the mailbox answer passes the check and is ok; on failure it
            // is never called. It gets true at the first UNREAD mail.
            if (GameUtil.CheckResponse(response, false) && response.ok)
            {
                Result<List<ActorMail>> result = response.message as Result<List<ActorMail>>;
                List<ActorMail> mails = result.result;

                foreach (ActorMail mail in mails)
                {
                    if (mail.status == MailState.UNREAD)
                    {
                        isShow = true;
                        break;
                    }
                }
                callBack.SafeInvoke(isShow);
            }
        });
    }

    /// <summary>
    /// 检测特殊剧情情况
    /// </summary>
    private bool CheckSpecialStory(List<ActorChapter> actorChapters)
    {
        // Returns true at the first site in any chapter whose status is NEW_OPEN. An empty chapter
        // list, or chapters with no such site, give false.
        bool isShow = false;

        for (int i = 0; i < actorChapters.Count; i++)
        {

            var actorChapter = actorChapters[i];

            var sites = actorChapter.sites;
            foreach (var item in sites)
            {
                if (item.Value.status == StoryState.NEW_OPEN)
                {
                    isShow = true;
                    return isShow;
                }
            }

        }
        return isShow;
    }

    /// <summary>
    /// 检查剧情红点
    /// </summary>
    public void CheckStoryRedPoint(System.Action<bool> callBack)
    {
        var isShow = false;

        List<ActorChapter> actorChapters = GameData.actor.GetActorChapters(ChapterType.NormalStory);
      
        isShow = CheckSpecialStory(actorChapters);
       
        
        // Unlike the mail check, this runs synchronously on cached chapter data, so callBack is
        // called before the method returns.
        callBack.SafeInvoke(isShow);
    }

    public void CheckSpecialStoryRedPoint(System.Action<bool> callBack)
    {
  
        var isShow = false;

        // The HeroTest chapters are checked only when the Hero chapters have no newly opened site.
        List<ActorChapter> actorChapters = GameData.actor.GetActorChapters(ChapterType.Hero);

        isShow = CheckSpecialStory(actorChapters);

        if(!isShow)
        {
            actorChapters = GameData.actor.GetActorChapters(ChapterType.HeroTest);

            isShow = CheckSpecialStory(actorChapters);
        }

        callBack.SafeInvoke(isShow);
    }

    /// <summary>
    /// 检查任务红点
    /// </summary>
    public void CheckTaskRedPoint(System.Action<bool> callBack)
    {
        // Both paths share this lambda, so the check is the same whether tasks are cached or
        // loaded first. With cached tasks, callBack runs synchronously.
        System.Action RefreshTaskStatus = () =>
        {
            var actorTasks = GameData.actor.tasks;
            bool isShow = CheckTask(actorTasks);
            callBack.SafeInvoke(isShow);
        };
        if(GameData.actor.tasks == null)
        {
            // When tasks is null, they are loaded first and the check runs in the load's
            // completion callback.
            GameUtil.LoadActorTasks(()=> {
                RefreshTaskStatus();
            });
        }
        else
        {
            RefreshTaskStatus();
        }
    }

    private bool CheckTask(IntJsonMap<IntJsonMap<ActorTask>> actorTasks)
    {

        var isShow = false;
        foreach (var levelTasks in actorTasks)
        {
            foreach (var item in levelTasks.Value)
            {
                // A completed task (reward not yet claimed) in any level turns the task dot on.
                if (item.Value.status == TaskState.COMPLETED)
                {
                    isShow = true;
                    return isShow;
                }
            }
        }
        return isShow;
    }

    /// <summary>
    /// 每日签到检测
    /// </summary>
	public void CheckCheckIn()
    {
        // Check-in is skipped while isFirstOpenMainCity is still true; in that state
        // FirstEnterMainCityCheck is the one that queues the check-in view.
        if (!GameData.actor.isFirstOpenMainCity &&
            Game.ViewModelManager.checkInViewModel.CheckCanCheckIn())
        {
            Game.ViewManager.ShowView<CheckInView>();
        }
    }

    /// <summary>
    /// 进入主城时检查
    /// </summary>
    public void FirstEnterMainCityCheck()
    {
        if(GameData.actor.isFirstOpenMainCity)
        {
            // Clearing the flag first turns later calls into no-ops and lets CheckCheckIn act
            // afterwards.
            GameData.actor.isFirstOpenMainCity = false;
            // The queue order is the activity check first, then the check-in view if the actor can
            // check in.
            QueueAction.Instance.Add(CheckOpenEvents);
            if(Game.ViewModelManager.checkInViewModel.CheckCanCheckIn())
            {
                QueueAction.Instance.Add(()=> {
                    Game.ViewManager.ShowView<CheckInView>();
                });
            }
        }
    }

    public void CheckOpenEvents()
    {
        // With events, the activity view is shown and its close notice later ends the step. With
        // none, the step ends here so the queue can move on.
        Game.ViewModelManager.activityViewModel.GetActivityData((List<ActorEvent> actorEvents)=> {
            if(!Utils.IsEmpty(actorEvents))
            {
                Game.ViewManager.ShowView<ActivityView>();
            }
            else
            {
                QueueOver();
            }
        });
    }

    /// <summary>
    /// Called from the close notices and from the no-activity branch; each call ends one
    /// QueueAction step.
    /// </summary>
    private void QueueOver(int _index = 0)
    {
        QueueAction.Instance.Over();
    }
}
