/*
 * Exercises the shared runtime rules the screen tests lean on. Server answers are wrapped by
 * GameService.CreateResponseResult and judged by GameUtil.CheckResponse, which applies their
 * changes only on success and otherwise raises an alert. Texts come from Game.LOC_TEXT, while
 * timers and the QueueAction pop-up queue advance with the simulated frames driven by
 * TestGame.RunUntil. Most tests first bring the game up through TestGame.Login or Start and script
 * the server through TestGame.Server.Answer.
 */
using System.Collections.Generic;
using Xunit;

// The framework rules the jobs rest on: answers turned into responses and errors, texts, timers on
// the frame loop, the pop-up queue.
public class FrameworkRulesTests
{
    /// <summary>
    /// Wraps a JSON body as a transport-level success, so CheckResponse decides from the body's own
    /// ok flag alone.
    /// </summary>
    static ServiceResponse Answer(string body)
    {
        return GameService.CreateResponseResult<bool>(new ResponseResult { ok = true, dataAsText = body });
    }

    [Fact]
    public void AFailedAnswerAppliesNothingAndAnUnknownCodeIsShownWithItsNumber()
    {
        TestGame.Login();
        ServiceResponse response = Answer("{\"ok\":false,\"error\":{\"errorCode\":4242,\"errorMessage\":\"odd\"},"
            + "\"message\":{\"changes\":{\"money\":[{\"currencyId\":21,\"amount\":999}]}}}");

        // With false the check reports failure without an alert. The default call raises the
        // alert, which appears only once frames run, hence RunUntil. The unknown code is shown as
        // "code: message", and the 999 in the rejected changes is not applied, so 120 stays.
        Assert.False(GameUtil.CheckResponse(response, false));
        Assert.False(TestGame.Shows("AlertPanel"));
        Assert.False(GameUtil.CheckResponse(response));
        TestGame.RunUntil(() => TestGame.Shows("AlertPanel"), 1f);
        Assert.Equal("4242: odd", TestGame.Text("AlertPanel/Content/Text"));
        Assert.Equal(120, GameData.actor.GetMoney(21));

        // The same body accepted is applied.
        Assert.True(GameUtil.CheckResponse(Answer("{\"ok\":true,\"message\":{\"changes\":{\"money\":[{\"currencyId\":21,\"amount\":999}]}}}")));
        Assert.Equal(999, GameData.actor.GetMoney(21));
    }

    [Fact]
    public void AnHttpFailureIsAnErrorWithItsStatusOrMinusOneWithoutOne()
    {
        TestGame.Login();
        // A result with statusCode 0 is expected to become errorCode -1, keeping the transport
        // message as errorMessage.
        ServiceResponse refused = GameService.CreateResponseResult<bool>(new ResponseResult { statusCode = 0, errorMessage = "Connection refused" });
        Assert.False(refused.ok);
        Assert.Equal(-1, refused.error.errorCode);
        Assert.Equal("Connection refused", refused.error.errorMessage);

        // Through the game: the server fails with 500 while the mail box is asked for.
        TestGame.Server.Answer = (path, args) => throw new System.Exception("boom");
        TestGame.Tap("MainCityPanel/Mail");
        Assert.Equal("500: 500 Internal Server Error", TestGame.Text("AlertPanel/Content/Text"));
        Assert.False(TestGame.Shows("MainMailPanel"));
    }

    [Fact]
    public void TextsAreFormattedWithTheirArgumentsAndAMissingKeyShowsTheKey()
    {
        TestGame.Start();
        // Arguments fill the placeholders, and missing ones leave them empty ("Heroes: /"). An
        // unknown key comes back as the key itself. Only LOC_TEXT_N turns the stored backslash-n
        // into a real line break.
        Assert.Equal("Heroes: 3/20", Game.LOC_TEXT("MAIN_HERO_VIEW_08", 3, 20));
        Assert.Equal("Heroes: /", Game.LOC_TEXT("MAIN_HERO_VIEW_08"));
        Assert.Equal("NO_SUCH_KEY_01", Game.LOC_TEXT("NO_SUCH_KEY_01", 1));
        Assert.Equal("Not enough Gold.\\nGo to the shop?", Game.LOC_TEXT("TIPS_STAMINA_VIEW_06", "Gold"));
        Assert.Equal("Not enough Gold.\nGo to the shop?", Game.LOC_TEXT_N("TIPS_STAMINA_VIEW_06", "Gold"));
    }

    [Fact]
    public void AColourWrittenAsHexReadsBackTheSame()
    {
        Assert.Equal("FF0000", ColorUtils.ColorToHex(UnityEngine.Color.red));
        Assert.Equal(UnityEngine.Color.red, ColorUtils.HexToColor("FF0000"));
    }

    [Fact]
    public void AScreenTappedTwiceWhileItsBundlesLoadOpensWithoutAnError()
    {
        TestGame.Login();
        string log = TestGame.ErrorLog(() =>
        {
            // The second tap comes while the first one's loading is still pending. Settle then
            // lets the pending work complete before the screen and the log are checked.
            Assert.Null(UiPaths.Tap("MainButtonPanel/Hero"));
            Assert.Null(UiPaths.Tap("MainButtonPanel/Hero"));
            Session.Settle();
        });
        Assert.True(TestGame.Shows("MainHeroPanel"), TestGame.Screen());
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void TimersFireOnTheFrameLoopInTheirOrderUntilClearedAndALogoutClearsThem()
    {
        TestGame.Login();
        var fired = new List<string>();
        // At 0.25 s only a and b (due at 0.2 s) have fired, in the order they were set, and the
        // cleared timer never fires. By 0.95 s the interval adds tick at 0.3, 0.6 and 0.9 around
        // late at 0.5, giving six entries.
        Utils.SetTimeout(() => fired.Add("late"), 0.5f);
        Utils.SetTimeout(() => fired.Add("a"), 0.2f);
        Utils.SetTimeout(() => fired.Add("b"), 0.2f);
        long cleared = Utils.SetTimeout(() => fired.Add("cleared"), 0.1f);
        long tick = Utils.SetInterval(() => fired.Add("tick"), 0.3f);
        Utils.ClearTimeout(cleared);
        Assert.Empty(fired);

        TestGame.RunUntil(() => false, 0.25f);
        Assert.Equal(new[] { "a", "b" }, fired);
        TestGame.RunUntil(() => false, 0.7f);
        Assert.Equal(new[] { "a", "b", "tick", "late", "tick", "tick" }, fired);
        // Once cleared, the interval adds nothing during the next 0.5 s.
        Utils.ClearInterval(tick);
        TestGame.RunUntil(() => false, 0.5f);
        Assert.Equal(6, fired.Count);

        // Set just before logout; the return to TapToStartPanel is expected to drop it, so the
        // count stays 6.
        Utils.SetInterval(() => fired.Add("after logout"), 0.1f);
        Game.sdk.Logout();
        TestGame.RunUntil(() => TestGame.Shows("TapToStartPanel"));
        TestGame.RunUntil(() => false, 0.5f);
        Assert.Equal(6, fired.Count);
    }

    [Fact]
    public void QueuedStepsRunOneAtATimeInTheirOrder()
    {
        TestGame.Login();
        var ran = new List<int>();
        // The first Add runs at once because the queue is idle, and the later steps wait for Over.
        // Step 3 calls Over itself, so one Over runs 3 and then 4. Once the queue has drained, the
        // next Add again runs immediately.
        QueueAction.Instance.Add(() => ran.Add(1));
        QueueAction.Instance.Add(() => ran.Add(2));
        QueueAction.Instance.Add(() => { ran.Add(3); QueueAction.Instance.Over(); });
        QueueAction.Instance.Add(() => ran.Add(4));
        Assert.Equal(new[] { 1 }, ran);

        QueueAction.Instance.Over();
        Assert.Equal(new[] { 1, 2 }, ran);
        QueueAction.Instance.Over();
        Assert.Equal(new[] { 1, 2, 3, 4 }, ran);
        QueueAction.Instance.Over();
        QueueAction.Instance.Add(() => { ran.Add(5); QueueAction.Instance.Over(); });
        Assert.Equal(5, ran.Count);
    }

    [Fact]
    public void AFirstEntryCutShortByALogoutDoesNotKeepTheNextEntrysPopUpsAway()
    {
        TestGame.Start();
        // The events are asked for with a session that has timed out: its alert logs out.
        TestGame.Server.Answer = (path, args) => args.GetValueOrDefault("cmd") == "myEvents" ? TestGame.Error(9009) : null;
        TestGame.EnterMainCity(keepPopUps: true);
        TestGame.Tap("AlertPanel/Buttons/Blue");
        Assert.True(TestGame.Shows("TapToStartPanel"), TestGame.Screen());
        TestGame.Server.Answer = null;

        // With the hook removed, a second entry must still show ActivityPanel and then
        // CheckInPanel, proving the aborted entry left the pop-up queue usable.
        TestGame.EnterMainCity(keepPopUps: true);
        Assert.True(TestGame.Shows("ActivityPanel"), TestGame.Screen());
        TestGame.Tap("ActivityPanel/Confirm");
        Assert.True(TestGame.Shows("CheckInPanel"), TestGame.Screen());
    }
}
