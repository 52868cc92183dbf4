/*
 * Calls the check-in, task and summon view models directly, and uses the weekly screen for
 * chapters, with actor data or table rows set up for each case. In each test the rule the screen
 * depends on is checked on its own. Table rows that are changed are restored in a finally block.
 */
using System.Linq;
using Xunit;

// The view models' own rules where a job rests on them: the check-in cycle, the task pages, the
// summon banners offered, the weekly chapters listed.
public class ViewModelRulesTests
{
    [Fact]
    public void AFinishedCheckInCycleShowsEveryDayClaimedUntilItStartsAgainAtDayOne()
    {
        TestGame.Login();
        CheckInViewModel viewModel = Game.ViewModelManager.checkInViewModel;
        // Value 30 with the next time an hour away means a full cycle is done and no check-in is
        // due yet.
        GameData.actor.checkInRecord = new TimeValue { value = 30, time = TimeUtil.ServerMilliseconds + 3600000 };
        Assert.False(viewModel.CheckCanCheckIn());
        Assert.All(viewModel.GetCheckInData(), day => Assert.Equal(GameConstant.CHECKIN_STATUS_CHECKED, day.status));

        // Once the record's time is in the past, the cycle starts again: day 1 can be checked in
        // and the other 29 are locked.
        GameData.actor.checkInRecord.time = TimeUtil.ServerMilliseconds - 1;
        Assert.Equal(1, viewModel.checkDay);
        int[] statuses = viewModel.GetCheckInData().Select(day => day.status).ToArray();
        Assert.Equal(30, statuses.Length);
        Assert.Equal(GameConstant.CHECKIN_STATUS_CHECKING, statuses[0]);
        Assert.All(statuses.Skip(1), status => Assert.Equal(GameConstant.CHECKIN_STATUS_CANNOTCHECKED, status));
    }

    [Fact]
    public void TaskPagesLeaveOutExpiredAndUnacceptedTasksAndATypeWithNoneGetsNoPage()
    {
        TestGame.Login();
        TaskViewModel viewModel = Game.ViewModelManager.taskViewModel;
        // Type 2 holds only a status 4 task and type 1 holds tasks with statuses 4, 3, 0 and 2.
        // Only 104 and 102 are kept, and type 2 gets no page.
        viewModel.GroupedActorTask(JSON.Decode<IntJsonMap<IntJsonMap<ActorTask>>>(
            "{\"2\":{\"201\":{\"taskId\":201,\"type\":2,\"status\":4}},\"1\":{\"101\":{\"taskId\":101,\"type\":1,\"status\":4},"
            + "\"102\":{\"taskId\":102,\"type\":1,\"status\":3},\"103\":{\"taskId\":103,\"type\":1,\"status\":0},\"104\":{\"taskId\":104,\"type\":1,\"status\":2}}}"));

        // The one page lists 104 (status 2) before 102 (status 3).
        Assert.Equal(new[] { 104, 102 }, Assert.Single(viewModel.taskVOGroup).Select(task => task.taskId));
        Assert.Equal(1000, Assert.Single(viewModel.GetAllCompleteTaskAwards()).amount);
    }

    [Fact]
    public void OnlyBannersStillRunningAreOfferedAndOnlyTheirFreeSummonLightsThePoint()
    {
        TestGame.Login();
        SummonViewModel viewModel = Game.ViewModelManager.summonViewModel;
        bool point = false;
        // The callback may run later, so RunUntil waits for it to report a free summon.
        viewModel.CheckInSummonPoint(free => point = free);
        Assert.True(TestGame.RunUntil(() => point));
        Assert.Equal(new[] { 1, 2 }, viewModel.GetAllSummonFocusVos().Select(vo => vo.focusId));

        // Banner 2, the one with the free summon, has ended.
        SummonFocus focus = DataHelper.GetSummonFocus(2);
        long end = focus.endTime;
        try
        {
            // An end equal to the current time already counts as ended.
            focus.endTime = TimeUtil.ServerMilliseconds;
            viewModel.CheckInSummonPoint(free => point = free);
            // With no running banner that has a free summon, the callback reports false during
            // this call.
            Assert.False(point);
            Assert.Equal(new[] { 1 }, viewModel.GetAllSummonFocusVos().Select(vo => vo.focusId));
        }
        finally
        {
            focus.endTime = end;
        }
    }

    [Fact]
    public void AWeeklyChapterPastItsEndIsNoLongerListed()
    {
        TestGame.Login();
        // Chapter 8001 ended a millisecond ago and 10001 stays open for another minute, so only
        // one story row is listed.
        GameData.actor.chapters[8001].endTime = TimeUtil.ServerMilliseconds - 1;
        GameData.actor.chapters[10001].endTime = TimeUtil.ServerMilliseconds + 60000;
        TestGame.Tap("MainCityPanel/Weekly");

        Assert.Equal("Test of Lyn", TestGame.Text("SpecialStoryPanel/Scroll/Content/storyItem0/Title"));
        Assert.False(TestGame.Shows("SpecialStoryPanel/Scroll/Content/storyItem1"));
    }
}
