using System.Collections.Generic;

/// <summary>
/// What a game command changed (Result.changes, and the "changes" message topic), merged into the
/// actor by Result.Apply:
/// acquisitions — what was gained (shown as awards; article, currency and stamina amounts are
/// added); heroes — new or changed heroes, whole; removedHeroes — actor-hero ids gone;
/// articles / money — new totals (amount 0 removes an article); stamina — the new stamina;
/// chapters — chapters whose status or sites changed (only the sites sent are replaced);
/// tasks — new task states; mails — mails that arrived or changed; checkInRecord / duelChance —
/// their new values. Every field may be missing.
/// </summary>
public class ActorChanges
{
    public List<Acquisition> acquisitions { get; set; }
    public List<ActorHero> heroes { get; set; }
    public List<long> removedHeroes { get; set; }
    public List<ActorArticle> articles { get; set; }
    public List<Money> money { get; set; }
    public ActorTimeAttribute stamina { get; set; }
    public List<ActorChapter> chapters { get; set; }
    public List<ActorTask> tasks { get; set; }
    public List<ActorMail> mails { get; set; }
    public TimeValue checkInRecord { get; set; }
    public TimeValue duelChance { get; set; }

    public ActorChanges()
    {
    }
}
