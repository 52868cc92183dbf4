/*
 * Opens the task screen from the main city and checks its pages, rows and buttons, and the actor's
 * task data after claims. In two tests TestGame.Server.Answer replaces the server's actorTasks
 * reply to set up an expired story window or a single remaining page. In those tests a null answer
 * leaves the request to the test server's usual data. The last test feeds tasksChange straight
 * into GameUtil.ShowTaskTips and follows the tip panels through to the callback.
 */
using System;
using System.Collections.Generic;
using Xunit;

// J8 tasks: claim one, claim all, the rows by status, "go", the reset countdown, the tips after a combat.
public class TaskTests
{
    /// <summary>
    /// Rows are addressed as this prefix plus "taskItem" and the 0-based row index.
    /// </summary>
    const string ROWS = "TaskPanel/Bg/Scroll/Content/";

    static void OpenTasks()
    {
        TestGame.Login();
        TestGame.Tap("MainCityPanel/Task");
        Assert.Equal("Daily", TestGame.Text("TaskPanel/Type"));
    }

    [Fact]
    public void ClaimingAFinishedTaskGivesItsRewardAndTheRowShowsClaimed()
    {
        OpenTasks();
        // Article 45 is the reward of task 102, so its amount is read before the claim and
        // compared after it.
        long articles = GameData.actor.GetActorArticle(45).amount;
        Assert.Equal("Training", TestGame.Text(ROWS + "taskItem0/Name"));
        Assert.Equal("Completed: 1/4", TestGame.Text("TaskPanel/Amount"));

        TestGame.Tap(ROWS + "taskItem0");
        // A claimed row moves to the end of the list, from row 0 to row 3, and RunUntil waits for
        // the list to redraw.
        TestGame.RunUntil(() => TestGame.Text(ROWS + "taskItem3/Name") == "Training", 5f);

        Assert.Equal("Claimed", TestGame.Text(ROWS + "taskItem3/Claimed"));
        Assert.False(TestGame.Shows(ROWS + "taskItem3/Award"));
        Assert.Equal(GameConstant.TASK_STATUS_AWARDED, GameData.actor.GetActorTask(1, 102).status);
        Assert.Equal(articles + 500, GameData.actor.GetActorArticle(45).amount);
        // The red point stays lit because story task 202 is still finished and unclaimed.
        Assert.True(TestGame.Shows("MainCityPanel/Task/redPointImage"));
    }

    [Fact]
    public void ClaimAllListsTheFinishedTasksRewardsClaimsThemAndTheRedPointGoesOff()
    {
        OpenTasks();
        long crystals = GameData.actor.GetMoney(21);
        Assert.True(TestGame.Shows("MainCityPanel/Task/redPointImage"));
        // Claim All first shows a panel that lists the rewards, and nothing is claimed until its
        // Claim button is tapped.
        TestGame.Tap("TaskPanel/ClaimAll");
        // Tasks 102 (500 of article 45) and 202 (50 crystals).
        Assert.Equal("50", TestGame.Text("TaskClaimAllRewardPanel/Bg1/Layout/ArticleItem[0]/Amount"));
        Assert.Equal("500", TestGame.Text("TaskClaimAllRewardPanel/Bg1/Layout/ArticleItem[1]/Amount"));
        TestGame.Tap("TaskClaimAllRewardPanel/Bg1/Claim");

        Assert.True(TestGame.Shows("TaskClaimSuccessPanel"));
        Assert.Equal(crystals + 50, GameData.actor.GetMoney(21));
        Assert.Equal(GameConstant.TASK_STATUS_AWARDED, GameData.actor.GetActorTask(2, 202).status);
        Assert.Equal("Claimed", TestGame.Text(ROWS + "taskItem3/Claimed"));
        // The screen dump marks tappable nodes with "[tap]", so this checks that ClaimAll can no
        // longer be tapped.
        Assert.DoesNotContain("TaskPanel/ClaimAll  [tap]", TestGame.Screen());
        // With every finished task claimed, the main city's red point goes off.
        Assert.False(TestGame.Shows("MainCityPanel/Task/redPointImage"));
    }

    [Fact]
    public void RowsShowGoOnlyInProgressWithAPathClaimOnlyWhenFinishedAndClaimedWhenTaken()
    {
        OpenTasks();
        // Daily: 102 finished, then in progress 101 (a site), 103 (the tower), 104 (no path).
        Assert.Equal("Completed", TestGame.Text(ROWS + "taskItem0/Progress"));
        Assert.False(TestGame.Shows(ROWS + "taskItem0/Go"));
        Assert.Equal("Progress: 1/3", TestGame.Text(ROWS + "taskItem1/Progress"));
        Assert.True(TestGame.Shows(ROWS + "taskItem1/Go"));
        Assert.True(TestGame.Shows(ROWS + "taskItem2/Go"));
        Assert.Equal("Arena", TestGame.Text(ROWS + "taskItem3/Name"));
        Assert.False(TestGame.Shows(ROWS + "taskItem3/Go"));
        Assert.False(TestGame.Shows(ROWS + "taskItem3/Claimed"));

        // Tapping an in-progress row without a path neither claims it nor raises an alert.
        TestGame.Tap(ROWS + "taskItem3");
        Assert.Equal(GameConstant.TASK_STATUS_ACCEPT, GameData.actor.GetActorTask(1, 104).status);
        Assert.False(TestGame.Shows("AlertPanel"));

        TestGame.Tap("TaskPanel/Right");
        // Story: 202 finished, 201 and 204 in progress, 203 claimed.
        Assert.True(TestGame.RunUntil(() => TestGame.Text("TaskPanel/Type") == "Story", 2f));
        Assert.Equal("Veteran", TestGame.Text(ROWS + "taskItem3/Name"));
        Assert.Equal("Claimed", TestGame.Text(ROWS + "taskItem3/Claimed"));
        Assert.True(TestGame.Shows(ROWS + "taskItem3/Done"));
        Assert.False(TestGame.Shows(ROWS + "taskItem3/Award"));
        // An in-progress story row shows a hero head in place of its award.
        Assert.True(TestGame.Shows(ROWS + "taskItem1/HeroHead/Head"));
        Assert.False(TestGame.Shows(ROWS + "taskItem1/Award"));
    }

    [Fact]
    public void GoOpensTheTasksSiteOrTheTowerAndALockedSiteOnlyAlerts()
    {
        OpenTasks();
        TestGame.Tap("TaskPanel/Right");
        // Story: 201 leads to the locked site 100105, 204 to the open 100201.
        Assert.True(TestGame.RunUntil(() => TestGame.Text(ROWS + "taskItem2/Name") == "Chapter 2", 2f));
        TestGame.Tap(ROWS + "taskItem1/Go");
        // Go on a task whose site is locked raises an alert and keeps the task screen open.
        Assert.Equal("This stage is not open yet.", TestGame.Text("AlertPanel/Content/Text"));
        Assert.True(TestGame.Shows("TaskPanel"));
        TestGame.Tap("AlertPanel/Buttons/Blue");

        TestGame.Tap(ROWS + "taskItem2/Go");
        // Go on a task whose site is open closes the task screen and opens the site, with the
        // chapter's story panel on top.
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("SiteDetailPanel")), TestGame.Screen());
        Assert.Equal("River 1", TestGame.Text("SiteDetailPanel/Name"));
        Assert.Equal("Chapter 2", TestGame.Text("StoryNewPanel/Title"));
        Assert.False(TestGame.Shows("TaskPanel"));

        // The task screen is opened again, back on the daily page, to try the Go of the task that
        // leads to the tower.
        OpenTasks();
        TestGame.Tap(ROWS + "taskItem2/Go");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("TrainingTowerPanel")), TestGame.Screen());
        Assert.False(TestGame.Shows("TaskPanel"));
    }

    [Fact]
    public void AStoryPageWhoseCountdownIsOverReloadsTheTasksAndShowsTheDailyPage()
    {
        TestGame.Login();
        // The first dashboard's story task window ended a second ago; the second is the server's own.
        long week = 604800000, accept = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 1000 - week;
        int calls = 0;
        // The post-increment means only the first actorTasks call, with calls still 0, gets the
        // canned answer. Every later call gets null and falls through to the server's own data.
        TestGame.Server.Answer = (path, args) => args.GetValueOrDefault("cmd") == "actorTasks" && calls++ == 0
            ? "{\"ok\":true,\"message\":{\"result\":{\"tasks\":{\"1\":{\"101\":{\"taskId\":101,\"type\":1,\"status\":1,\"progress\":\"1\",\"endTime\":86400000}},"
              + "\"2\":{\"201\":{\"taskId\":201,\"type\":2,\"status\":1,\"progress\":\"4\",\"acceptTime\":" + accept + ",\"endTime\":" + week + "}}}}}}"
            : null;
        TestGame.Tap("MainCityPanel/Task");
        // The canned daily page holds only task 101, so there is no second row.
        Assert.False(TestGame.Shows(ROWS + "taskItem1"));
        TestGame.Tap("TaskPanel/Right");

        Assert.True(TestGame.RunUntil(() => TestGame.Text("TaskPanel/Type") == "Daily" && TestGame.Shows(ROWS + "taskItem3"), 5f), TestGame.Screen());
        // A second actorTasks call proves that the expired countdown on the story page made the
        // screen reload the tasks.
        Assert.Equal(2, calls);
        Assert.Equal("Training", TestGame.Text(ROWS + "taskItem0/Name"));
        // The story progress now comes from the server's own reply, 2, and no longer from the
        // canned 4.
        Assert.Equal("2", GameData.actor.GetActorTask(2, 201).progress);
        // After the reload the countdown is counting toward the next reset, not stuck at zero.
        Assert.NotEqual("Resets in 00:00:00", TestGame.Text("TaskPanel/EndTime"));
    }

    [Fact]
    public void WhenTheTasksComeBackWithFewerPagesThanThePageShownTheDailyPageShows()
    {
        // Only the daily page left, as after the story page's last task is gone.
        const string DAILY = "{\"ok\":true,\"message\":{\"result\":{\"tasks\":{\"1\":{\"101\":{\"taskId\":101,\"type\":1,\"status\":1,\"progress\":\"1\",\"endTime\":86400000}}}}}}";
        bool dailyOnly = false;
        OpenTasks();
        // The answer is read on every request, so flipping dailyOnly switches the reply without
        // setting Answer again.
        TestGame.Server.Answer = (path, args) => dailyOnly && args.GetValueOrDefault("cmd") == "actorTasks" ? DAILY : null;
        TestGame.Tap("TaskPanel/Right");
        Assert.True(TestGame.RunUntil(() => TestGame.Text("TaskPanel/Type") == "Story", 2f));
        // Claiming on the story page reloads the tasks: one page now.
        dailyOnly = true;
        TestGame.Tap(ROWS + "taskItem0");
        Assert.True(TestGame.RunUntil(() => TestGame.Text("TaskPanel/Type") == "Daily", 5f), TestGame.Screen());
        // One daily task, none completed, confirms that the reload replaced the earlier pages.
        Assert.Equal("Completed: 0/1", TestGame.Text("TaskPanel/Amount"));
        Assert.False(TestGame.Shows(ROWS + "taskItem1"));
        // The award panel from the claim on the story page is still open and is closed here.
        TestGame.Tap("AwardPanel/Confirm");

        // Left on the story page, then opened again with one page.
        TestGame.Tap("TaskPanel/Back");
        dailyOnly = false;
        TestGame.Tap("MainCityPanel/Task");
        TestGame.Tap("TaskPanel/Right");
        Assert.True(TestGame.RunUntil(() => TestGame.Text("TaskPanel/Type") == "Story", 2f));
        TestGame.Tap("TaskPanel/Back");
        dailyOnly = true;
        TestGame.Tap("MainCityPanel/Task");
        // The screen was closed on the story page but reopens on the daily page, because only one
        // page came back.
        Assert.Equal("Daily", TestGame.Text("TaskPanel/Type"));
        Assert.Equal("Battle", TestGame.Text(ROWS + "taskItem0/Name"));
        Assert.False(TestGame.Shows(ROWS + "taskItem1"));
    }

    [Fact]
    public void AfterACombatTheTipsShowTheFinishedTasksThenTheProgressAndCallBack()
    {
        TestGame.Login();
        // Task 102 comes with status 2 and task 101 with status 1 and progress from 1 to 2. The
        // tips should show 102 as finished first and then 101's progress.
        GameData.actor.tasksChange = new List<TaskChangeVO>
        {
            new TaskChangeVO { taskId = 101, currentStatus = 1, lastProgress = "1", currentProgress = "2" },
            new TaskChangeVO { taskId = 102, currentStatus = 2, lastProgress = "0", currentProgress = "1" },
        };
        bool done = false;
        GameUtil.ShowTaskTips(() => done = true);
        TestGame.RunUntil(() => TestGame.Shows("TaskCompletePanel/Confirm"), 2f);

        Assert.Equal("Daily-Training", TestGame.Text("TaskCompletePanel/Name"));
        TestGame.Tap("TaskCompletePanel/Confirm");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("TaskProgressPanel"), 2f), TestGame.Screen());
        Assert.Equal("Daily-Battle", TestGame.Text("TaskProgressPanel/Name"));
        // The progress text is animated from the old value to the new one, so the test waits for
        // "2/3".
        Assert.True(TestGame.RunUntil(() => TestGame.Text("TaskProgressPanel/Progress/Text") == "2/3", 2f), TestGame.Screen());
        // The callback must not run while a tip panel is still open.
        Assert.False(done);

        TestGame.Tap("TaskProgressPanel/Confirm");
        Assert.True(TestGame.RunUntil(() => done, 2f));
        Assert.False(TestGame.Shows("TaskProgressPanel"));
        // The change list is cleared once shown, so the same tips do not come back after the next
        // combat.
        Assert.Null(GameData.actor.tasksChange);
    }
}
