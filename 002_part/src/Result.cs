/*
 * Holds a decoded game-server reply and replays its side effects on the local actor. SetMessages
 * decodes the messages node by topic. Apply then merges the top-level changes, every ActorChanges
 * of the changes topic, and the task changes into GameData.actor, in that order. Merge updates
 * articles, money, stamina, heroes, chapters, check-in, duel chance and tasks, then sends one
 * notification per kind of data changed.
 */
using System.Collections.Generic;
using FullSerializer;

/// <summary>
/// Body of a game-server reply: {"result": T, "changes": ActorChanges, "messages": {topic: payload}}.
/// Apply merges the changes and the messages into GameData.actor and tells the views.
/// </summary>
public class Result<T> : IResult
{
    public T result { get; set; }
    public ActorChanges changes { get; set; }
    /// <summary>
    /// Topic "changes" holds a List&lt;ActorChanges&gt;, topic "task" a List&lt;TaskChangeVO&gt;;
    /// any other topic keeps its raw fsData node.
    /// </summary>
    public Dictionary<string, object> messages { get; set; }

    public Result()
    {
    }

    public void SetMessages(fsData node)
    {
        // A null or JSON-null node leaves messages as it was; otherwise a new dictionary replaces
        // it.
        if (node == null || node.IsNull)
        {
            return;
        }
        // Decoding happens here once, so Apply can pick each topic out by its type instead of
        // parsing it.
        messages = new Dictionary<string, object>();
        foreach (KeyValuePair<string, fsData> item in node.AsDictionary)
        {
            switch (item.Key)
            {
                case GameConstant.MESSAGE_TOPIC_CHANGES:
                    messages[item.Key] = JSON.Decode<List<ActorChanges>>(item.Value);
                    break;
                case GameConstant.MESSAGE_TOPIC_TASK:
                    messages[item.Key] = JSON.Decode<List<TaskChangeVO>>(item.Value);
                    break;
                default:
                    // Unknown topics are stored without decoding.
                    messages[item.Key] = item.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Applies `changes`, then every ActorChanges of the "changes" topic, then the task changes.
    /// `result` is never applied, even when it is an ActorChanges (pickTaskAward, claimCheckCode):
    /// the server puts what really changed in `changes`.
    /// </summary>
    public void Apply()
    {
        Actor actor = GameData.actor;
        // Without an actor in GameData nothing is merged and the reply's changes are dropped.
        if (actor == null)
        {
            return;
        }
        if (changes != null)
        {
            Merge(actor, changes);
        }
        if (messages == null)
        {
            return;
        }
        object obj;
        // The type check also skips the topic when its value is not the decoded list.
        if (messages.TryGetValue(GameConstant.MESSAGE_TOPIC_CHANGES, out obj) && obj is List<ActorChanges>)
        {
            foreach (ActorChanges item in (List<ActorChanges>)obj)
            {
                Merge(actor, item);
            }
        }
        if (messages.TryGetValue(GameConstant.MESSAGE_TOPIC_TASK, out obj) && obj is List<TaskChangeVO>)
        {
            MergeTaskChanges(actor, (List<TaskChangeVO>)obj);
        }
    }

    /// <summary>
    /// Acquisitions are added first as amounts gained; the absolute states that follow (articles,
    /// money, stamina, heroes) then overwrite, so a server may send either or both.
    /// </summary>
    private static void Merge(Actor actor, ActorChanges changes)
    {
        // Each flag records whether its kind of data changed, so each notification is sent at most
        // once per ActorChanges, after every field is merged.
        bool heroesChanged = false;
        bool moneyChanged = false;
        bool articlesChanged = false;
        bool staminaChanged = false;

        if (changes.acquisitions != null)
        {
            foreach (Acquisition acquisition in changes.acquisitions)
            {
                switch (acquisition.targetType)
                {
                    case GameConstant.ACQUISITION_TARGET_TYPE_ARTICLE:
                        // A missing article is created with amount 0 and then increased, so
                        // acquiring 3 of an unowned article leaves amount 3.
                        ActorArticle article = actor.articles[acquisition.targetId];
                        if (article == null)
                        {
                            article = new ActorArticle();
                            article.articleId = acquisition.targetId;
                            actor.articles[acquisition.targetId] = article;
                        }
                        // Acquisition amounts are cast to int for articles and stamina but added
                        // without a cast to money.
                        article.amount += (int)acquisition.amount;
                        articlesChanged = true;
                        break;
                    case GameConstant.ACQUISITION_TARGET_TYPE_CURRENCY:
                        Money money = actor.money[acquisition.targetId];
                        if (money == null)
                        {
                            money = new Money();
                            money.currencyId = acquisition.targetId;
                            actor.money[acquisition.targetId] = money;
                        }
                        money.amount += acquisition.amount;
                        moneyChanged = true;
                        break;
                    case GameConstant.ACQUISITION_TARGET_TYPE_ACTOR_ATTRIBUTE:
                        // Only the stamina attribute is applied; other attribute acquisitions
                        // change nothing here.
                        if (acquisition.targetId == GameConstant.ROLE_ATTRIBUTE_TYPE_STAMINA)
                        {
                            actor.stamina.value += (int)acquisition.amount;
                            staminaChanged = true;
                        }
                        break;
                    // Heroes come whole in `heroes`; a hero acquisition is only shown.
                }
            }
        }
        if (changes.articles != null)
        {
            foreach (ActorArticle article in changes.articles)
            {
                // An absolute amount of 0 or less removes the article instead of storing an empty
                // entry; otherwise the sent object replaces the stored one.
                if (article.amount > 0)
                {
                    actor.articles[article.articleId] = article;
                }
                else
                {
                    actor.articles.Remove(article.articleId);
                }
                articlesChanged = true;
            }
        }
        if (changes.money != null)
        {
            foreach (Money money in changes.money)
            {
                // The whole Money entry is replaced by the sent object.
                actor.money[money.currencyId] = money;
                moneyChanged = true;
            }
        }
        if (changes.stamina != null)
        {
            actor.stamina = changes.stamina;
            staminaChanged = true;
        }
        if (changes.heroes != null)
        {
            foreach (ActorHero hero in changes.heroes)
            {
                // Whole hero objects replace the stored ones by id, and a new id adds the hero.
                actor.heroes[hero.id] = hero;
                heroesChanged = true;
            }
        }
        if (changes.removedHeroes != null)
        {
            foreach (long id in changes.removedHeroes)
            {
                // Counts as a change only when the id was actually held.
                heroesChanged |= actor.heroes.Remove(id);
            }
        }
        if (changes.chapters != null)
        {
            foreach (ActorChapter chapter in changes.chapters)
            {
                MergeChapter(actor, chapter);
            }
        }
        if (changes.checkInRecord != null)
        {
            actor.checkInRecord = changes.checkInRecord;
        }
        if (changes.duelChance != null)
        {
            actor.duelChance = changes.duelChance;
        }
        // Task rows are merged only once the actor's task map exists; the tasks notification below
        // is still sent.
        if (changes.tasks != null && actor.tasks != null)
        {
            foreach (ActorTask task in changes.tasks)
            {
                // Tasks are grouped by type, then keyed by taskId; a missing type group is
                // created.
                IntJsonMap<ActorTask> tasks = actor.tasks[task.type];
                if (tasks == null)
                {
                    tasks = new IntJsonMap<ActorTask>();
                    actor.tasks[task.type] = tasks;
                }
                tasks[task.taskId] = task;
            }
        }

        // Notifications go out only after all fields are merged, so each one reflects the complete
        // merged state.
        if (heroesChanged)
        {
            actor.Notify("HEROES_CHANGED");
        }
        if (moneyChanged)
        {
            actor.Notify("MONEY_CHANGED");
        }
        if (articlesChanged)
        {
            actor.Notify("ARTICLE_CHANGED");
        }
        if (staminaChanged)
        {
            actor.Notify(GAME_CONST.STAMINA_CHANGED);
        }
        if (changes.tasks != null && changes.tasks.Count > 0)
        {
            actor.Notify(GAME_CONST.TASK_STATUS_CHANGE);
        }
        // Mails are not stored on the actor here; they are only passed along with the
        // notification.
        if (changes.mails != null && changes.mails.Count > 0)
        {
            actor.Notify(GAME_CONST.MAIL_STATUS_CHANGE, changes.mails);
        }
    }

    /// <summary>
    /// A known chapter takes the new status and the sites sent; an unknown one is added.
    /// </summary>
    private static void MergeChapter(Actor actor, ActorChapter chapter)
    {
        ActorChapter current = actor.chapters[chapter.chapterId];
        // An unknown chapter is stored as the sent object, with no merging.
        if (current == null)
        {
            actor.chapters[chapter.chapterId] = chapter;
            return;
        }
        current.status = chapter.status;
        // An endTime of 0 or less keeps the current one, while status is always overwritten.
        if (chapter.endTime > 0)
        {
            current.endTime = chapter.endTime;
        }
        // Sites are merged by key: sent sites replace or add entries, and sites absent from the
        // reply stay.
        if (chapter.sites != null)
        {
            if (current.sites == null)
            {
                current.sites = new IntJsonMap<ActorSite>();
            }
            foreach (KeyValuePair<int, ActorSite> site in chapter.sites)
            {
                current.sites[site.Key] = site.Value;
            }
        }
    }

    /// <summary>
    /// Queues the changes for GameUtil.ShowTaskTips and updates the loaded tasks to match.
    /// </summary>
    private static void MergeTaskChanges(Actor actor, List<TaskChangeVO> taskChanges)
    {
        // An empty list neither queues anything nor notifies.
        if (taskChanges.Count == 0)
        {
            return;
        }
        if (actor.tasksChange == null)
        {
            actor.tasksChange = new List<TaskChangeVO>();
        }
        // All changes are appended, even those whose task is not updated below.
        actor.tasksChange.AddRange(taskChanges);
        foreach (TaskChangeVO change in taskChanges)
        {
            Task task = DataHelper.GetTask(change.taskId);
            // The Task row supplies the type needed to find the actor's task; a change with no
            // Task row, or one GetActorTask gives null for, is not updated.
            ActorTask actorTask = task == null ? null : actor.GetActorTask(task.type, change.taskId);
            if (actorTask != null)
            {
                actorTask.status = change.currentStatus;
                actorTask.progress = change.currentProgress;
            }
        }
        // Sent once per call whenever the list was non-empty, even if no task was updated.
        actor.Notify(GAME_CONST.TASK_STATUS_CHANGE);
    }
}
