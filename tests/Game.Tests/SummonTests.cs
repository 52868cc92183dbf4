/*
 * Drives the summon screen through taps and then checks the actor data, the screen text and the
 * commands sent. OpenSummon is the usual way in and returns the live command log.
 * OpenSummonEndingSoon moves one banner's end a minute ahead, runs the test body, and puts the old
 * end time back even when the body fails. The tests cover a paid round, missing crystals, a full
 * barrack, resuming an unfinished round, and banners that run out while the screen is open or
 * after it was left.
 */
using System;
using System.Collections.Generic;
using Xunit;

// J15 summon: a round adds its heroes to the actor; the cost and full-barrack checks; an
// unfinished round offered again at the summon button and at start; banners that end.
public class SummonTests
{
    /// <summary>
    /// Each spot on the round screen is this path plus its 1-based index, for example SPOT + "1".
    /// </summary>
    const string SPOT = "SummonPanel/Panel/Spot";
    const string TITLE = "MainSummonPanel/Banner/TitleBG/Title";

    /// <summary>Login, open the summon screen (its first-time help closed), record the commands sent.</summary>
    static List<string> OpenSummon()
    {
        TestGame.Login();
        // The log is taken before the first tap, so it holds every command the summon screen
        // sends.
        List<string> commands = TestGame.RecordCommands();
        TestGame.Tap("MainButtonPanel/Summon");
        TestGame.Tap("HelpTipsPanel/Window/OK");
        Assert.Equal("Heroes of Dawn", TestGame.Text("MainSummonPanel/Banner/TitleBG/Title"));
        return commands;
    }

    /// <summary>
    /// Login, banner focusId set to end a minute from now (its table row restored after), then the
    /// steps from the summon screen (its first-time help closed).
    /// </summary>
    static void OpenSummonEndingSoon(int focusId, Action steps)
    {
        TestGame.Login();
        // The focus row is the table entry itself, so a change to its endTime is seen by the game
        // until the finally block restores it.
        SummonFocus focus = DataHelper.GetSummonFocus(focusId);
        long end = focus.endTime;
        try
        {
            focus.endTime = TimeUtil.ServerMilliseconds + 60000;
            TestGame.Tap("MainButtonPanel/Summon");
            TestGame.Tap("HelpTipsPanel/Window/OK");
            steps();
        }
        finally
        {
            // Putting the old end back keeps a banner that ended here from leaking into later
            // tests that read the same table row.
            focus.endTime = end;
        }
    }

    [Fact]
    public void ASummonPaysTheCostAndTheHeroJoinsTheActor()
    {
        OpenSummon();
        int heroes = GameData.actor.heroes.Count;
        TestGame.Tap("MainSummonPanel/Summon");
        TestGame.Tap("SummonConfirmPanel/Summon");
        // The crystal count shown after one paid round is fixed by the test account's starting
        // data.
        Assert.Equal("115", TestGame.Text("MainTopPanel/Crystal/Text"));

        TestGame.Tap(SPOT + "1");
        string name = TestGame.Text("SummonHeroDialogPanel/Name");
        TestGame.Tap("SummonHeroDialogPanel/Confirm");
        TestGame.Tap("SummonPanel/End");
        TestGame.Tap("SummonEndPanel/End");

        Assert.Equal(heroes + 1, GameData.actor.heroes.Count);
        // A hero only counts as the new one if its table name matches the name shown in the pick
        // dialog.
        Assert.Contains(GameData.actor.heroes.Values, h => DataHelper.GetHero(h.heroId).name == name);
        Assert.False(TestGame.Shows("SummonPanel"));
        // Back on the main summon screen, the button again shows a cost rather than a resume
        // prompt.
        Assert.True(TestGame.Shows("MainSummonPanel/Summon/Cost"), TestGame.Screen());
    }

    [Fact]
    public void TooFewCrystalsOfferTheShopBeforeARoundAndBeforeAPaidPick()
    {
        List<string> commands = OpenSummon();
        // Money entry 21 is the one the crystal alert checks, and 4 is below the round cost, so
        // the summon button raises the shop alert instead of the confirm panel.
        GameData.actor.money[21].amount = 4;
        TestGame.Tap("MainSummonPanel/Summon");
        Assert.Equal(Game.LOC_TEXT_N("TIPS_STAMINA_VIEW_06", "Crystal"), TestGame.Text("AlertPanel/Content/Text"));
        // Red turns the shop offer down, and no confirm panel may follow.
        TestGame.Tap("AlertPanel/Buttons/Red");
        Assert.False(TestGame.Shows("SummonConfirmPanel"));

        // The free focus opens a round; its second pick must be bought.
        TestGame.Tap("MainSummonPanel/Right");
        TestGame.Tap("MainSummonPanel/Summon");
        TestGame.Tap("SummonConfirmPanel/Summon");
        TestGame.Tap(SPOT + "1");
        TestGame.Tap("SummonHeroDialogPanel/Confirm");
        TestGame.Tap(SPOT + "2");
        // The first pick is free, but the second costs crystals the actor lacks, so the same alert
        // comes up again.
        Assert.Equal(Game.LOC_TEXT_N("TIPS_STAMINA_VIEW_06", "Crystal"), TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");

        // Neither refusal may reach the server as a redeem.
        Assert.DoesNotContain("redeemSummon", commands);
        Assert.True(TestGame.Shows("ShopPanel"), TestGame.Screen());
    }

    [Fact]
    public void AFullBarrackStopsThePickAndTheNextRound()
    {
        List<string> commands = OpenSummon();
        // Exactly one more hero fits: the first pick fills the barrack and the second is refused.
        GameData.actor.barrackSize = GameData.actor.heroes.Count + 1;
        TestGame.Tap("MainSummonPanel/Summon");
        TestGame.Tap("SummonConfirmPanel/Summon");
        TestGame.Tap(SPOT + "1");
        TestGame.Tap("SummonHeroDialogPanel/Confirm");

        TestGame.Tap(SPOT + "2");
        // The full-barrack alert stops the second pick on the client.
        Assert.Equal(Game.LOC_TEXT("SUMMON_VIEW_19"), TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");
        TestGame.Tap("SummonPanel/End");
        TestGame.Tap("SummonEndPanel/End");

        TestGame.Tap("MainSummonPanel/Summon");
        TestGame.Tap("SummonConfirmPanel/Summon");
        // Once the barrack is full, the next round is refused at the confirm step, before any
        // round screen opens.
        Assert.Equal(Game.LOC_TEXT("SUMMON_VIEW_19"), TestGame.Text("AlertPanel/Content/Text"));
        Assert.False(TestGame.Shows("SummonConfirmPanel") || TestGame.Shows("SummonPanel"));
        // Only one startSummon and one summonHero may be sent, which shows that both refusals
        // happened before any request.
        Assert.Single(commands, "startSummon");
        Assert.Single(commands, "summonHero");
    }

    [Fact]
    public void AnUnfinishedRoundIsOfferedAtTheSummonButtonAndAtStartAndResumed()
    {
        OpenSummon();
        TestGame.Tap("MainSummonPanel/Summon");
        TestGame.Tap("SummonConfirmPanel/Summon");
        TestGame.Tap(SPOT + "1");
        TestGame.Tap("SummonHeroDialogPanel/Confirm");
        // Leaving for the settings screen and coming back leaves the round open, so the summon
        // button offers it again.
        TestGame.Tap("MainButtonPanel/Setting");
        TestGame.Tap("MainButtonPanel/Summon");
        Assert.Equal(Game.LOC_TEXT("SUMMON_VIEW_02"), TestGame.Text("SummonTipsPanel/Content"));
        TestGame.Tap("SummonTipsPanel/Continue");
        // Spot 1 has already been picked, so its orb stays hidden after the resume, and the panel
        // asks for the next pick's cost.
        Assert.False(TestGame.Shows(SPOT + "1/Orb"));
        Assert.Equal(Game.LOC_TEXT("SUMMON_VIEW_06", 5, "Crystal"), TestGame.Text("SummonPanel/Cost"));
        TestGame.Tap("SummonPanel/End");
        TestGame.Tap("SummonEndPanel/End");

        // A new round left open, then log out and start again: it comes back before the main city.
        TestGame.Tap("MainSummonPanel/Summon");
        TestGame.Tap("SummonConfirmPanel/Summon");
        TestGame.LogOut();
        TestGame.TapToStart();
        // At start the open round is offered before the main city is shown.
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("SummonTipsPanel")), TestGame.Screen());
        Assert.False(TestGame.Shows("MainCityPanel"));
        TestGame.Tap("SummonTipsPanel/Continue");
        TestGame.Tap("SummonPanel/End");
        TestGame.Tap("SummonEndPanel/End");

        Assert.True(TestGame.Shows("MainSummonPanel") && TestGame.Shows("MainButtonPanel"), TestGame.Screen());
        // Ending the round marks the locally stored round as finished, so it is not offered again.
        Assert.True(LocalSummon.GetLocalSummon().isEndSummon);
    }

    [Fact]
    public void ABannerEndingWhileShownGivesWayToTheNextOne()
    {
        OpenSummonEndingSoon(1, () =>
        {
            // Two minutes later by the server's clock.
            GameData.dtTime += 120000;
            // The end was set a minute ahead, so two minutes on passes it by about a minute. The
            // screen should switch on its own to the next banner, which has a free summon.
            Assert.True(TestGame.RunUntil(() => TestGame.Text(TITLE) == "Wind and Wings", 3f), TestGame.Screen());
            Assert.True(TestGame.Shows("MainSummonPanel/Summon/Free"));
        });
    }

    [Fact]
    public void ALeftScreenAsksNothingWhenItsBannerEndsAndOnReturnShowsAnOpenOne()
    {
        OpenSummonEndingSoon(2, () =>
        {
            // Right moves the screen to banner 2, the one that is about to end, before the player
            // leaves the screen.
            TestGame.Tap("MainSummonPanel/Right");
            TestGame.Tap("MainButtonPanel/MainCity");
            // Recording starts after the summon screen is left, so any dashboard request would
            // come from the banner ending in the background.
            List<string> commands = TestGame.RecordCommands();
            GameData.dtTime += 120000;
            // A condition that is never true makes the game run for the full three seconds, so a
            // timer has time to fire.
            TestGame.RunUntil(() => false, 3f);
            Assert.DoesNotContain("summonDashboard", commands);

            TestGame.Tap("MainButtonPanel/Summon");
            // On return the screen opens on a banner that is still running, not on the one that
            // ended.
            Assert.Equal("Heroes of Dawn", TestGame.Text(TITLE));
        });
    }
}
