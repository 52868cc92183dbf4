using System.Collections.Generic;

/// <summary>
/// The player's whole state, sent by initialCall (InitialBean.actor) and kept up to date by
/// Result.Apply. Maps are keyed by config ids: money by currency, articles by article, chapters by
/// chapter, teams by team sn, tasks by task type then task id; heroes by actor-hero id.
/// </summary>
public class Actor
{
    public int id { get; set; }
    public string name { get; set; }
    public GameUser user { get; set; }
    /// <summary>
    /// JSON text of an ActorStatus.
    /// </summary>
    public string status { get; set; }
    public ActorTimeAttribute stamina { get; set; }
    public IntJsonMap<Money> money { get; set; }
    public IntJsonMap<ActorArticle> articles { get; set; }
    public Dictionary<long, ActorHero> heroes { get; set; }
    public IntJsonMap<ActorHeroTeam> teams { get; set; }
    public IntJsonMap<ActorChapter> chapters { get; set; }
    public int barrackSize { get; set; }
    public TimeValue checkInRecord { get; set; }
    public TimeValue duelChance { get; set; }
    /// <summary>
    /// Null until GameUtil.LoadActorTasks has run.
    /// </summary>
    public IntJsonMap<IntJsonMap<ActorTask>> tasks { get; set; }
    /// <summary>
    /// Task progress not shown yet (GameUtil.ShowTaskTips); filled from the "task" messages.
    /// </summary>
    public List<TaskChangeVO> tasksChange { get; set; }
    public object dailyValue { get; set; }
    /// <summary>
    /// Client-only flag: true until the main city has been entered once in this session.
    /// </summary>
    public bool isFirstOpenMainCity { get; set; } = true;

    public Actor()
    {
    }

    public ActorHero GetActorHero(long actorHeroId)
    {
        ActorHero hero;
        return heroes != null && heroes.TryGetValue(actorHeroId, out hero) ? hero : null;
    }

    /// <summary>
    /// The owned article, or null when none is owned.
    /// </summary>
    public ActorArticle GetActorArticle(int articleId)
    {
        return articles == null ? null : articles[articleId];
    }

    public long GetMoney(int currencyId)
    {
        Money m = money == null ? null : money[currencyId];
        return m == null ? 0 : m.amount;
    }

    /// <summary>
    /// The actor's chapters of one chapter type, in chapter sn order.
    /// </summary>
    public List<ActorChapter> GetActorChapters(int chapterType)
    {
        List<ActorChapter> actorChapters = new List<ActorChapter>();
        if (chapters == null)
        {
            return actorChapters;
        }
        foreach (ActorChapter chapter in chapters.Values)
        {
            Chapter config = DataHelper.GetChapter(chapter.chapterId);
            if (config != null && config.chapterType == chapterType)
            {
                actorChapters.Add(chapter);
            }
        }
        actorChapters.Sort((a, b) => DataHelper.GetChapter(a.chapterId).sn.CompareTo(DataHelper.GetChapter(b.chapterId).sn));
        return actorChapters;
    }

    public ActorChapter GetActorChapter(int chapterType, int chapterId)
    {
        ActorChapter chapter = chapters == null ? null : chapters[chapterId];
        Chapter config = DataHelper.GetChapter(chapterId);
        return chapter != null && config != null && config.chapterType == chapterType ? chapter : null;
    }

    public ActorSite GetActorSite(int siteId)
    {
        Site site = DataHelper.GetSite(siteId);
        return site == null ? null : GetActorSite(site);
    }

    /// <summary>
    /// The site's progress in its chapter, or null while the chapter or the site is not open.
    /// </summary>
    public ActorSite GetActorSite(Site site)
    {
        ActorChapter chapter = chapters == null ? null : chapters[site.chapterId];
        return chapter == null || chapter.sites == null ? null : chapter.sites[site.sn];
    }

    public ActorTask GetActorTask(int taskType, int taskId)
    {
        IntJsonMap<ActorTask> typeTasks = tasks == null ? null : tasks[taskType];
        return typeTasks == null ? null : typeTasks[taskId];
    }

    public void Notify(string name, object body = null)
    {
        NotificationCenter.GetInstance().PostNotification(name, body);
    }

    public void CleanTaskChanges()
    {
        tasksChange = null;
    }

    /// <summary>
    /// Adds delta (negative to spend) to an owned article. False when the article is not owned or
    /// there are too few.
    /// </summary>
    public bool ReduceArticleAmount(int articleId, int delta)
    {
        ActorArticle article = GetActorArticle(articleId);
        if (article == null || article.amount + delta < 0)
        {
            return false;
        }
        article.amount += delta;
        Notify("ARTICLE_CHANGED");
        return true;
    }

    /// <summary>
    /// Adds delta (negative to spend) to a currency. False when it would go below zero.
    /// </summary>
    public bool ReduceCurrency(int currencyId, int delta)
    {
        Money m = money == null ? null : money[currencyId];
        if (m == null || m.amount + delta < 0)
        {
            return false;
        }
        m.amount += delta;
        Notify("MONEY_CHANGED");
        return true;
    }

    /// <summary>
    /// Keeps the status locally; the caller sends the same JSON with GameService.ChangeActorStatus.
    /// </summary>
    public void UpdateStatus(ActorStatus actorStatus)
    {
        status = JSON.Encode(actorStatus);
    }
}
