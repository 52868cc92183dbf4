/*
 * Drives the actor's model without taps. Apply wraps a body in the game server's reply envelope,
 * passes it through the same response check the views use, then lets a few frames run so bound
 * views redraw. Each test starts from a fresh login, so it begins from the seeded actor. Where a
 * case needs a missing entry, the test edits the actor directly, then reads results back through
 * the actor's getters and the top bar's texts. The last test loads the CSV tables straight from
 * streaming assets and checks each id they name against DataHelper, gathering every miss before
 * one assertion.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The actor's rules: a reply's changes merged into it (decoded from the servers' JSON shapes), its
// lookups and its reductions; the ids the tables name, found through DataHelper. The seeded actor
// holds articles 31 (120), 33, 34 (2), crystals 120, stamina 60, heroes 1-7, chapters 1001 (sites
// 1-2 passed, 3 open, 4-5 locked) and 1002.
public class ModelRulesTests
{
    /// <summary>A game reply with that body ("changes" and "messages") accepted as the views accept one.</summary>
    static void Apply(string body)
    {
        // The body is spliced in after "result":true, so it must be one or more JSON members with
        // no leading comma; ok is true both on the transport and inside the message.
        ResponseResult answer = new ResponseResult { ok = true, dataAsText = "{\"ok\":true,\"message\":{\"result\":true," + body + "}}" };
        Assert.True(GameUtil.CheckResponse(GameService.CreateResponseResult<bool>(answer)));
        // The condition never holds, so this only runs the game for 0.2 s, long enough for views
        // that follow the actor to redraw.
        TestGame.RunUntil(() => false, 0.2f);
    }

    [Fact]
    public void AcquisitionsAloneAddTheirAmountsByTargetTypeAndTheTopBarFollows()
    {
        TestGame.Login();
        Actor actor = GameData.actor;
        // Removing article 33 first shows that an acquisition creates a missing entry rather than
        // only adding to an existing one.
        actor.articles.Remove(33);
        int heroes = actor.heroes.Count;
        Apply("\"changes\":{\"acquisitions\":[{\"targetType\":1,\"targetId\":33,\"amount\":5},{\"targetType\":1,\"targetId\":31,\"amount\":10}]}");
        Assert.Equal(5, actor.GetActorArticle(33).amount);
        // The held 120 plus the acquired 10 gives 130, and the top bar shows the same value.
        Assert.Equal(130, actor.GetActorArticle(31).amount);
        Assert.Equal("130", TestGame.Text("MainTopPanel/Feather"));

        Apply("\"changes\":{\"acquisitions\":[{\"targetType\":4,\"targetId\":21,\"amount\":7},{\"targetType\":2,\"targetId\":2,\"amount\":4},"
            + "{\"targetType\":3,\"targetId\":1101,\"amount\":5}]}");
        // targetType 4 adds 7 to currency 21 (120 + 7 = 127) and targetType 2 adds 4 to stamina
        // (60 + 4 = 64), while the targetType 3 entry leaves the hero count unchanged.
        Assert.Equal(127, actor.GetMoney(21));
        Assert.Equal(64, actor.stamina.value);
        Assert.Equal(heroes, actor.heroes.Count);
        Assert.Equal("127", TestGame.Text("MainTopPanel/Crystal/Text"));
        Assert.Equal("64/99", TestGame.Text("MainTopPanel/Stamina/Text"));
    }

    [Fact]
    public void AChapterChangeReplacesOnlyTheSitesSentAndANewChapterJoinsInSnOrder()
    {
        TestGame.Login();
        Actor actor = GameData.actor;
        // With 1002 removed, the reply has to add it back as a new chapter.
        actor.chapters.Remove(1002);
        // Chapter 2 comes back after chapter 3 (last in the map): the list still goes by sn.
        Apply("\"changes\":{\"chapters\":[{\"chapterId\":1003,\"status\":0,\"sites\":{\"1\":{\"siteId\":100301,\"status\":0}}},"
            + "{\"chapterId\":1001,\"status\":0,\"sites\":{\"4\":{\"siteId\":100104,\"status\":0}}},{\"chapterId\":1002,\"status\":1,\"sites\":{}}]}");

        Assert.Equal(new[] { 1001, 1002, 1003 }, actor.GetActorChapters(ChapterType.NormalStory).Select(c => c.chapterId));
        // Only site 4 of chapter 1001 was sent, so the passed site 2 keeps Pass, site 3 stays open
        // at 0 and site 5 stays locked at -1.
        Assert.Equal(ActorSite.Pass, actor.GetActorSite(100102).status);
        Assert.Equal(0, actor.GetActorSite(100103).status);
        Assert.Equal(0, actor.GetActorSite(100104).status);
        Assert.Equal(-1, actor.GetActorSite(100105).status);
        Assert.NotNull(actor.GetActorSite(100301));
        // Chapter 1003 arrived with only its first site, so no entry exists for its second.
        Assert.Null(actor.GetActorSite(100302));
        // Chapters are looked up per type: the new story chapter is not found under
        // ChapterType.Hero.
        Assert.Null(actor.GetActorChapter(ChapterType.Hero, 1003));
    }

    [Fact]
    public void TaskChangesUpdateTheLoadedTasksAndQueueTheirTips()
    {
        TestGame.Login();
        Actor actor = GameData.actor;
        Assert.NotNull(actor.tasks);
        Apply("\"changes\":{\"tasks\":[{\"taskId\":101,\"type\":1,\"status\":2,\"progress\":\"3\"}]},"
            + "\"messages\":{\"task\":[{\"taskId\":103,\"currentStatus\":1,\"lastProgress\":\"0\",\"currentProgress\":\"1\"}]}");

        // The changes entry replaces task 101's status and progress; the messages entry also
        // updates task 103's progress.
        Assert.Equal(GameConstant.TASK_STATUS_COMPLETED, actor.GetActorTask(1, 101).status);
        Assert.Equal("3", actor.GetActorTask(1, 101).progress);
        Assert.Equal("1", actor.GetActorTask(1, 103).progress);
        // Only the messages entry is queued as a tip; the changes entry for 101 is not.
        Assert.Equal(103, Assert.Single(actor.tasksChange).taskId);
    }

    [Fact]
    public void ReductionsMayReachZeroButNeverGoBelowIt()
    {
        TestGame.Login();
        Actor actor = GameData.actor;
        // Reductions take a negative delta: -2 empties the 2 held of article 34 and returns true.
        Assert.True(actor.ReduceArticleAmount(34, -2));
        // A further -1 would go below zero, so it is refused and the amount stays 0.
        Assert.False(actor.ReduceArticleAmount(34, -1));
        Assert.Equal(0, actor.GetActorArticle(34).amount);
        // Article 35 is not among the seeded articles, so this returns false.
        Assert.False(actor.ReduceArticleAmount(35, 1));

        // -121 exceeds the 120 held, so nothing is taken; -120 is allowed and leaves exactly 0.
        Assert.False(actor.ReduceCurrency(21, -121));
        Assert.Equal(120, actor.GetMoney(21));
        Assert.True(actor.ReduceCurrency(21, -120));
        Assert.False(actor.ReduceCurrency(21, -1));
        Assert.Equal(0, actor.GetMoney(21));
        // Currency 22 with a positive amount returns false as well.
        Assert.False(actor.ReduceCurrency(22, 1));
        // The top bar redraws only once the game runs, so it is checked after 0.2 s.
        TestGame.RunUntil(() => false, 0.2f);
        Assert.Equal("0", TestGame.Text("MainTopPanel/Crystal/Text"));
    }

    /// <summary>
    /// Reads one CSV table into rows keyed by column header, with no column mapping, so callers
    /// parse each cell themselves.
    /// </summary>
    static List<Dictionary<string, string>> Rows(string table)
    {
        var rows = new List<Dictionary<string, string>>();
        new CsvBaseLoader().ReadCsv<Dictionary<string, string>>(Path.Combine(UnityEngine.Application.streamingAssetsPath, "data", table + ".csv"),
            new Dictionary<string, CsvColumn>(), rows.Add);
        return rows;
    }

    [Fact]
    public void EveryIdTheTablesNameIsFoundThroughTheGetters()
    {
        TestGame.Start();
        var missing = new List<string>();
        // Misses are collected instead of asserted one by one, so a single run reports every
        // missing id.
        void Need(bool found, string what) { if (!found) missing.Add(what); }
        foreach (Dictionary<string, string> row in Rows("reward").Concat(Rows("check_in")))
        {
            int id = int.Parse(row["targetId"]);
            // The array is indexed by targetType: 1 article, 2 role attribute, 3 hero, 4 currency.
            // Index 0 holds null, so a type of 0 always counts as missing.
            Need(new object[] { null, DataHelper.GetArticle(id), DataHelper.GetRoleAttribute(id), DataHelper.GetHero(id), DataHelper.GetCurrency(id) }[int.Parse(row["targetType"])] != null,
                "reward target " + row["targetType"] + ":" + id);
        }
        foreach (Dictionary<string, string> row in Rows("task"))
        {
            // Every task row must resolve to a task with at least one reward.
            Need(DataHelper.GetTask(int.Parse(row["id"])).rewards.Count > 0, "rewards of task " + row["id"]);
        }
        foreach (Dictionary<string, string> row in Rows("hero"))
        {
            Hero hero = DataHelper.GetHero(int.Parse(row["id"]));
            // The weapon is looked up by the hero's weapon and color together.
            Need(DataHelper.GetRoleWeapon(hero.weapon, hero.color) != null && DataHelper.GetRoleArm(hero.arm) != null
                && DataHelper.GetRoleEvolution(hero.evolution) != null, "weapon, arm or evolution of hero " + hero.id);
        }
        foreach (SummonFocus focus in DataHelper.GetSummonFocuses().Values)
        {
            Need(focus.hero.Keys.All(id => DataHelper.GetHero(id) != null), "heroes of banner " + focus.id);
        }
        Need(DataHelper.GetArenaAwards().All(award => award.rewards.Count > 0), "arena rewards");
        foreach (Chapter chapter in DataHelper.GetChapters().Values)
        {
            foreach (Site site in DataHelper.GetChapterSites(chapter.id).Values)
            {
                // A rewardId of 0 means the site needs no rewards; any other must resolve to at
                // least one.
                Need(site.siteMap != null && (site.rewardId == 0 || site.rewards.Count > 0), "map or rewards of site " + site.id);
                foreach (CombatTeamMember member in DataHelper.GetCombatTeamMembers(site.defenderTeamId))
                {
                    // Every enemy of the site's defender team must have a star entry and no null
                    // skill.
                    Need(DataHelper.GetEnemyStar(member.enemyId, member.star) != null && member.skills.All(skill => skill != null),
                        "enemy " + member.enemyId + " of site " + site.id);
                }
            }
        }
        // On failure the message lists each table entry that did not resolve.
        Assert.Empty(missing);
    }
}
