/*
 * Walks the first-entry pop-ups and the check-in calendar through TestGame, checking both what the
 * panels show and what lands in GameData.actor. Login(keepPopUps: true) keeps the queue, so the
 * events carousel comes first and its Confirm hands on to the check-in. A plain Login starts past
 * the queue with today's day already claimed. The calendar is read as rows checkInCell0,
 * checkInCell1 and so on, each of five Day[n] cells. Day d of 30 sits in row (d−1)/5 at column
 * (d−1)%5, so day 30 is checkInCell5/Day[4].
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J5 daily check-in, J6 events carousel, and the first entry's pop-up queue (events, then check-in).
public class CheckInTests
{
    const string WEEK1 = "CheckInPanel/Calendar/Content/checkInCell0/";

    [Fact]
    public void TheFirstEntryShowsTheCalendarAndConfirmClaimsTodaysRewardIntoTheActor()
    {
        TestGame.Login(keepPopUps: true);
        TestGame.Tap("ActivityPanel/Confirm");
        // Taken after the events close and before the claim, so the later +300 is the day's reward
        // alone.
        int jewels = GameData.actor.GetActorArticle(45).amount;

        Assert.Equal("Days checked in: 3/30", TestGame.Text("CheckInPanel/Title"));
        // Three days are done (Day[0] to Day[2]), so the fourth, Day[3], glows as today's claim
        // worth 300.
        Assert.True(TestGame.Shows(WEEK1 + "Day[2]/Done"));
        Assert.False(TestGame.Shows(WEEK1 + "Day[3]/Done"));
        Assert.True(TestGame.Shows(WEEK1 + "Day[3]/Glow"));
        Assert.Equal("300", TestGame.Text(WEEK1 + "Day[3]/Article/Amount"));
        Assert.True(TestGame.Shows("CheckInPanel/Calendar/Content/checkInCell5/Day[4]/Hero/Head"));
        TestGame.Tap("CheckInPanel/Confirm");

        Assert.False(TestGame.Shows("CheckInPanel"));
        Assert.Equal("300", TestGame.Text("AwardPanel/Layout/Article/Amount"));
        Assert.Contains("AwardPanel/Layout/Article/Icon  <icon_article_45>", TestGame.Screen());
        Assert.Equal(jewels + 300, GameData.actor.GetActorArticle(45).amount);
        // The record moves from 3 to 4 days once the claim is answered.
        Assert.Equal(4, GameData.actor.checkInRecord.value);
        TestGame.Tap("AwardPanel/Confirm");
        // Opening another panel from the main city checks that nothing from the pop-up queue is
        // left in the way.
        TestGame.Tap("MainCityPanel/Article");
        Assert.True(TestGame.Shows("ArticlePanel"));
    }

    [Fact]
    public void ADayClaimedIsNotClaimedAgainNorOfferedOnTheNextLogin()
    {
        TestGame.Login();
        CheckInViewModel viewModel = Game.ViewModelManager.checkInViewModel;
        // After a plain Login today is already claimed, so the model refuses. Confirm then only
        // closes the panel: no award is shown and no checkIn is sent.
        Assert.False(viewModel.CheckCanCheckIn());
        List<string> commands = TestGame.RecordCommands();
        Game.ViewManager.ShowView<CheckInView>();
        Assert.Equal("Days checked in: 4/30", TestGame.Text("CheckInPanel/Title"));
        Assert.True(TestGame.Shows(WEEK1 + "Day[3]/Done"));
        Assert.False(TestGame.Shows(WEEK1 + "Day[4]/Glow"));
        TestGame.Tap("CheckInPanel/Confirm");
        Assert.False(TestGame.Shows("CheckInPanel") || TestGame.Shows("AwardPanel"));
        Assert.DoesNotContain("checkIn", commands);

        // Sign in again on the same server: only the events pop up.
        TestGame.LogOut();
        TestGame.TapToStart();
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("ActivityPanel")), TestGame.Screen());
        TestGame.Tap("ActivityPanel/Confirm");
        Assert.False(TestGame.Shows("CheckInPanel"));

        // A record whose next time has come allows the next day again.
        GameData.actor.checkInRecord.time = TimeUtil.ServerMilliseconds - 1;
        Assert.True(viewModel.CheckCanCheckIn());
        // checkDay is the next day to claim: four days done makes it 5.
        Assert.Equal(5, viewModel.checkDay);
    }

    [Fact]
    public void ARowShortOfDaysOnceShowsAllFiveDaysWhenFullAgain()
    {
        TestGame.Login();
        // The view reads the list returned here, so removing day 30 shows in the calendar. The
        // finally puts it back even if an assert fails, since later views read the same list.
        List<Reward> rewards = DataHelper.GetCheckInRewards();
        Reward day30 = rewards[29];
        rewards.RemoveAt(29);
        try
        {
            Game.ViewManager.ShowView<CheckInView>();
            Assert.False(TestGame.Shows("CheckInPanel/Calendar/Content/checkInCell5/Day[4]"));
            TestGame.Tap("CheckInPanel/Confirm");
        }
        finally
        {
            rewards.Add(day30);
        }
        Game.ViewManager.ShowView<CheckInView>();
        // Showing the view again builds the last row with all five days, so no short row is left
        // behind.
        Assert.True(TestGame.Shows("CheckInPanel/Calendar/Content/checkInCell5/Day[4]/Hero/Head"), TestGame.Screen());
    }

    [Fact]
    public void ACheckInAnsweredWithoutRewardsStillEndsItsQueueStepSoTheNextSignInShowsTheEvents()
    {
        TestGame.Login(keepPopUps: true);
        TestGame.Tap("ActivityPanel/Confirm");
        // checkIn is answered with a record but no rewards, so no award panel opens.
        TestGame.Server.Answer = (path, args) => args.GetValueOrDefault("cmd") == "checkIn" ? "{\"ok\":true,\"message\":{\"result\":{\"value\":4,\"absoluteTime\":4102444800000}}}" : null;
        TestGame.Tap("CheckInPanel/Confirm");
        Assert.False(TestGame.Shows("CheckInPanel") || TestGame.Shows("AwardPanel"));
        // Cleared so the sign-in below gets the usual replies.
        TestGame.Server.Answer = null;

        TestGame.LogOut();
        TestGame.TapToStart();
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("ActivityPanel")), TestGame.Screen());
    }

    [Fact]
    public void WithNoEventsTheFirstEntryGoesOnToTheCheckInAndTheEventsButtonSaysSo()
    {
        // Start stops before the title tap, so the empty events reply is in place for the first
        // entry.
        TestGame.Start();
        TestGame.Server.Answer = (path, args) => args.GetValueOrDefault("cmd") == "myEvents" ? "{\"ok\":true,\"message\":{\"result\":[]}}" : null;
        TestGame.TapToStart();

        Assert.True(TestGame.RunUntil(() => TestGame.Shows("CheckInPanel")), TestGame.Screen());
        Assert.False(TestGame.Shows("ActivityPanel"));
        TestGame.Tap("CheckInPanel/Confirm");
        TestGame.Tap("AwardPanel/Confirm");
        TestGame.Tap("MainCityPanel/Activity");
        Assert.Equal("There are no events right now.", TestGame.Text("AlertPanel/Content/Text"));
        Assert.False(TestGame.Shows("ActivityPanel"));
    }

    [Fact]
    public void TheEventsPageBySnTheArrowsTurnAndWrapAndATapOpensTheEventsPage()
    {
        TestGame.Login(keepPopUps: true);
        Host.OpenedUrls.Clear();
        Assert.True(TestGame.Shows("ActivityPanel/Points/Point[0]/On"));
        // Three events, so only points 0 to 2 exist.
        Assert.False(TestGame.Shows("ActivityPanel/Points/Point[3]"));
        TestGame.Tap("ActivityPanel/Page");
        TestGame.Tap("ActivityPanel/Right");
        TestGame.Tap("ActivityPanel/Page");
        Assert.True(TestGame.Shows("ActivityPanel/Points/Point[1]/On"));
        // Each page tap opens its event's URL, and Right moved the carousel from the first event
        // to the second.
        Assert.Equal(new[] { "http://127.0.0.1/events/heroes", "http://127.0.0.1/events/summer" }, Host.OpenedUrls);

        TestGame.Tap("ActivityPanel/Right");
        TestGame.Tap("ActivityPanel/Page");   // sn 3 has no path
        // From the third page Right wraps to the first, and Left from the first wraps back to the
        // third.
        TestGame.Tap("ActivityPanel/Right");
        Assert.True(TestGame.Shows("ActivityPanel/Points/Point[0]/On"));
        TestGame.Tap("ActivityPanel/Left");
        Assert.True(TestGame.Shows("ActivityPanel/Points/Point[2]/On"));
        Assert.False(TestGame.Shows("ActivityPanel/Points/Point[0]/On"));
        Assert.Equal(2, Host.OpenedUrls.Count);
        // A quick swipe to the left turns to the next page too.
        Host.Drag(UiPaths.Find("ActivityPanel/Page"), new Vector2(600, 0), new Vector2(200, 0));
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("ActivityPanel/Points/Point[0]/On"), 1f), TestGame.Screen());

        // Confirm ends the events step, and the queue goes on to the check-in.
        TestGame.Tap("ActivityPanel/Confirm");
        Assert.True(TestGame.Shows("CheckInPanel"));
    }
}
