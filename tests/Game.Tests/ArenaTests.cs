/*
 * Drives the arena screens through TestGame as a player would: it taps UI paths and reads back
 * panel text, screen dumps, the commands sent and the actor's stores in GameData. Each test begins
 * with a login, so the figures it checks come from the same starting record: attack score 150, two
 * wins of seven, and a current score of 30 before a +14 win. Where a branch needs a reply the
 * login data doesn't give, TestGame.Server.Answer is set to return fixed JSON for one command and
 * null for every other. CombatTests then fights the duel to its end once the battle opens.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// J14 arena duel: a duel fought to a win raises the record and the result shows the gain; the
// empty-team, no-duels-left and quit branches of the fight button; a match left open offered
// again at start; the tier's reward pages.
public class ArenaTests
{
    /// <summary>
    /// Path prefixes shared by the asserts. CHOOSE is indexed as CHOOSE + "[n]" for the nth offered
    /// opponent.
    /// </summary>
    const string MAIN = "ArenaMainPanel/Content/";
    const string CHOOSE = "ArenaChoosePanel/Opponents/Opponent";

    /// <summary>Login, open the arena (its first-time help closed), record the commands sent.</summary>
    static List<string> OpenArena()
    {
        TestGame.Login();
        // Recording starts before the arena tap, so the list also holds what opening the arena
        // sends. Callers check it for commands that must not appear.
        List<string> commands = TestGame.RecordCommands();
        TestGame.Tap("MainCityPanel/Arena");
        // Waits for the help tips instead of asserting at once, since they don't come up on the
        // tap itself. Tapping OK leaves the arena board for the caller.
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("HelpTipsPanel")), TestGame.Screen());
        TestGame.Tap("HelpTipsPanel/Window/OK");
        return commands;
    }

    /// <summary>Fight, then leave the match: one duel spent, the streak ended.</summary>
    static void SpendADuel()
    {
        TestGame.Tap(MAIN + "Fight");
        // Quit on the choose panel only asks. The quit panel's own Quit gives the match up, which
        // spends the duel and brings the Fight button back.
        TestGame.Tap("ArenaChoosePanel/Quit");
        TestGame.Tap("ArenaQuitPanel/Quit");
        Assert.True(TestGame.Shows(MAIN + "Fight"), TestGame.Screen());
    }

    [Fact]
    public void ADuelWonRaisesTheScoreAndTheStreakAndTheResultShowsTheGain()
    {
        OpenArena();
        // Starting record: attack score 150 and two of the seven wins.
        Assert.Equal("150", TestGame.Text(MAIN + "Board/Score"));
        Assert.Equal("Wins: <color=#fff4b9ff>2/7</color>", TestGame.Text(MAIN + "Board/Wins"));
        TestGame.Tap(MAIN + "Fight");
        // Rowan's team (power 20) against a team of four: 10% less per hero beyond the first.
        Assert.Equal("+14~20", TestGame.Text(CHOOSE + "[0]/Score"));
        TestGame.Tap(CHOOSE + "[0]");
        Assert.Equal("Difficulty: Easy", TestGame.Text("ArenaChallengeConfirmPanel/Difficulty"));
        TestGame.Tap("ArenaChallengeConfirmPanel/Attack");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("SitePreludePanel")), TestGame.Screen());

        // The full team of four takes the field.
        Assert.True(CombatTests.WaitForTurn());
        // Counting the roles that don't contain "enemy" checks that all four of the team's heroes
        // are on the field.
        Assert.Equal(4, CombatTests.Roles(TestGame.Screen()).Values.Count(role => !role.Contains("enemy")));
        CombatTests.PlayUntilOver();
        Assert.True(TestGame.Shows("CombatReportPanel/stage_clear"), TestGame.Screen());
        // Read before the report is closed, so the later check proves the 20 awarded reached the
        // actor.
        long feathers = GameData.actor.GetActorArticle(31).amount;
        TestGame.Tap("CombatReportPanel");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("AwardPanel")), TestGame.Screen());
        Assert.True(TestGame.Shows("ArenaResultPanel/Content/Win"), TestGame.Screen());
        // The win adds the +14 low end of the range. The current score goes 30 → 44 and the wins
        // go 2 → 3.
        Assert.Equal("+14", TestGame.Text("ArenaResultPanel/Content/Gain/Score"));
        Assert.Equal("Score: 44", TestGame.Text("ArenaResultPanel/Content/CurrentScore"));
        Assert.Equal("Wins: <color=#fff4b9ff>3/7</color>", TestGame.Text("ArenaResultPanel/Content/Wins"));
        Assert.Equal("20", TestGame.Text("AwardPanel/Layout/Article/Amount"));
        Assert.Equal(feathers + 20, GameData.actor.GetActorArticle(31).amount);
        TestGame.Tap("AwardPanel/Confirm");

        // Confirm shows the rewards once more, then the arena with the new record (kept by the server).
        TestGame.Tap("ArenaResultPanel/Content/Confirm");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("AwardPanel")), TestGame.Screen());
        TestGame.Tap("AwardPanel/Confirm");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("ArenaMainPanel")), TestGame.Screen());
        TestGame.Tap("MainButtonPanel/MainCity");
        TestGame.Tap("MainCityPanel/Arena");
        // 150 + 14 = 164, read from the board after it is reopened from the main city.
        Assert.Equal("164", TestGame.Text(MAIN + "Board/Score"));
        Assert.Equal("Score: <color=#fff4b9ff>44</color>", TestGame.Text(MAIN + "Board/CurrentScore"));
        Assert.Equal("Wins: <color=#fff4b9ff>3/7</color>", TestGame.Text(MAIN + "Board/Wins"));
        // Slots count from 0, so three wins light up to Slot[2] and leave Slot[3] dark.
        Assert.True(TestGame.Shows(MAIN + "Board/Slots/Slot[2]/Tick") && !TestGame.Shows(MAIN + "Board/Slots/Slot[3]/Tick"), TestGame.Screen());
        Assert.True(TestGame.Shows("HeadPanel/Arena/Count2"), TestGame.Screen());
    }

    [Fact]
    public void TheSeventhWinEndsTheRunAndTheResultShowsTheRunsScoreWithAllSlotsLit()
    {
        OpenArena();
        // The server answers the duel as the seventh win: the run is over (streak and run score 0).
        TestGame.Server.Answer = (path, args) => args.GetValueOrDefault("cmd") != "arenaDuel" ? null
            : "{\"ok\":true,\"message\":{\"result\":{\"status\":1,\"scoreChange\":14,\"rewards\":[],\"dashboard\":{\"record\":{\"status\":1,\"tier\":2,"
            + "\"attackScore\":164,\"currentAttackScore\":0,\"winCount\":0,\"endTime\":4102444800000}}},\"changes\":{\"acquisitions\":[]}}}";
        TestGame.Tap(MAIN + "Fight");
        TestGame.Tap(CHOOSE + "[0]");
        TestGame.Tap("ArenaChallengeConfirmPanel/Attack");
        CombatTests.PlayUntilOver();
        TestGame.Tap("CombatReportPanel");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("ArenaResultPanel")), TestGame.Screen());
        Assert.Equal("Score: 44", TestGame.Text("ArenaResultPanel/Content/CurrentScore"));
        Assert.Equal("Wins: <color=#fff4b9ff>7/7</color>", TestGame.Text("ArenaResultPanel/Content/Wins"));
        // Slot[6] is the seventh and last slot, lit together with the win banner.
        Assert.True(TestGame.Shows("ArenaResultPanel/Content/Slots/Slot[6]/Tick") && TestGame.Shows("ArenaResultPanel/Content/Win"), TestGame.Screen());
    }

    [Fact]
    public void AnEndedSeasonShowsItsPanelWithTheTier()
    {
        TestGame.Login();
        // The dashboard reply carries an endTime of 1000, long before server time. The arena
        // therefore opens on its season-end view with tier 2 instead of the board.
        TestGame.Server.Answer = (path, args) => args.GetValueOrDefault("cmd") != "arenaDuelDashboard" ? null
            : "{\"ok\":true,\"message\":{\"result\":{\"record\":{\"status\":1,\"tier\":2,\"attackScore\":150,\"endTime\":1000}}}}";
        TestGame.Tap("MainCityPanel/Arena");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("HelpTipsPanel")), TestGame.Screen());
        Assert.False(TestGame.Shows(MAIN + "Board"), TestGame.Screen());
        Assert.Equal("2", TestGame.Text(MAIN + "SeasonEnd/Tier"));
    }

    [Fact]
    public void AnEmptyTeamCannotFight()
    {
        List<string> commands = OpenArena();
        // Num[2] switches to the third team, which the test relies on being empty.
        TestGame.Tap("CombatTeamsPanel/Nums/Num[2]");
        TestGame.Tap(MAIN + "Fight");
        Assert.Equal(Game.LOC_TEXT_N("SITE_TEXT_05"), TestGame.Text("AlertPanel/Content/Title"));
        TestGame.Tap("AlertPanel/Buttons/Blue");
        // No startDuelMatch among the recorded commands shows the empty team was turned back
        // before any match was asked for.
        Assert.DoesNotContain("startDuelMatch", commands);
        Assert.True(TestGame.Shows(MAIN + "Fight"), TestGame.Screen());
    }

    [Fact]
    public void WithNoDuelsLeftTheBadgeIsUsedFirstThenCrystalsElseTheShopIsOffered()
    {
        OpenArena();
        // The login starts with three duels. Spending all three makes the next Fight ask for a
        // refill.
        for (int i = 0; i < 3; i++)
        {
            SpendADuel();
        }
        TestGame.Tap(MAIN + "Fight");
        Assert.Equal("Use Duel Ticket for one more arena battle?", TestGame.Text("ArenaConsumeArticlePanel/Content"));
        Assert.Equal("<color=#FFFFFFFF>2</color><color=#FFC51DFF> → 1</color>", TestGame.Text("ArenaConsumeArticlePanel/Amount"));
        TestGame.Tap("ArenaConsumeArticlePanel/Use");
        // The duels are filled up and the match taken: three opponents, two duels left.
        Assert.True(TestGame.Shows(CHOOSE + "[2]"), TestGame.Screen());
        // The panel's 2 → 1 is what the actor's store holds afterwards.
        Assert.Equal(1, GameData.actor.GetActorArticle(33).amount);
        Assert.Equal(2, GameData.actor.duelChance.value);
        TestGame.Tap("ArenaChoosePanel/Quit");
        TestGame.Tap("ArenaQuitPanel/Quit");

        SpendADuel();
        SpendADuel();
        // With no tickets left, the refill falls back to crystals at a price of 20: 120 → 100.
        GameData.actor.GetActorArticle(33).amount = 0;
        TestGame.Tap(MAIN + "Fight");
        Assert.Equal("<color=#FFFFFFFF>120</color><color=#FFC51DFF> → 100</color>", TestGame.Text("ArenaConsumeArticlePanel/Amount"));
        TestGame.Tap("ArenaConsumeArticlePanel/Use");
        Assert.True(TestGame.Shows(CHOOSE + "[2]"), TestGame.Screen());
        Assert.Equal(100, GameData.actor.GetMoney(21));
        TestGame.Tap("ArenaChoosePanel/Quit");
        TestGame.Tap("ArenaQuitPanel/Quit");

        SpendADuel();
        SpendADuel();
        // 19 is one short of the 20 a refill costs, so the game offers the shop. Red declines it,
        // and no match opens.
        GameData.actor.money[21].amount = 19;
        TestGame.Tap(MAIN + "Fight");
        Assert.Equal(Game.LOC_TEXT_N("TIPS_STAMINA_VIEW_06", "Crystal"), TestGame.Text("AlertPanel/Content/Text"));
        Assert.Equal("Go to Shop", TestGame.Text("AlertPanel/Buttons/Blue/Label"));
        TestGame.Tap("AlertPanel/Buttons/Red");
        Assert.False(TestGame.Shows("ArenaChoosePanel"), TestGame.Screen());
    }

    [Fact]
    public void AMatchLeftOpenIsOfferedAtStartAndQuittingItEndsTheStreak()
    {
        List<string> commands = OpenArena();
        TestGame.Tap(MAIN + "Fight");
        // The second opponent's score identifies the match. Seeing the same score after the
        // relaunch shows the match was restored, not a new one drawn.
        string opponent = TestGame.Text(CHOOSE + "[1]/Score");

        TestGame.Relaunch();
        TestGame.TapToStart();
        // Accepting either panel lets the wait end in both cases. The score check after it is what
        // requires the choose panel.
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("ArenaChoosePanel") || TestGame.Shows("MainCityPanel")), TestGame.Screen());
        Assert.Equal(opponent, TestGame.Text(CHOOSE + "[1]/Score"));

        // Back keeps the match; quit gives it up.
        TestGame.Tap("ArenaChoosePanel/Quit");
        Assert.Equal(Game.LOC_TEXT_N("ARENA_TIPS_VIEW_02"), TestGame.Text("ArenaQuitPanel/Content"));
        TestGame.Tap("ArenaQuitPanel/Return");
        Assert.True(TestGame.Shows(CHOOSE + "[0]"), TestGame.Screen());
        TestGame.Tap("ArenaChoosePanel/Quit");
        TestGame.Tap("ArenaQuitPanel/Quit");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows(MAIN + "Fight")), TestGame.Screen());
        // Quitting gave up the streak, so the board shows 0/7 wins and a current score of 0.
        Assert.Equal("Wins: <color=#fff4b9ff>0/7</color>", TestGame.Text(MAIN + "Board/Wins"));
        Assert.Equal("Score: <color=#fff4b9ff>0</color>", TestGame.Text(MAIN + "Board/CurrentScore"));

        // After a second relaunch no match is left open, so entering the main city offers none.
        TestGame.Relaunch();
        TestGame.EnterMainCity(true);
        Assert.False(TestGame.Shows("ArenaChoosePanel"), TestGame.Screen());
    }

    [Fact]
    public void TheTierOpensTheRewardPagesWithThePlayersBracketMarked()
    {
        OpenArena();
        TestGame.Tap(MAIN + "Tier/Icon");
        const string ROWS = "ArenaStepPanel/Bg/Scroll/Content/arenaStepItem";
        Assert.Equal("<color=#FFF4B9FF>Rewards: </color>Attack score", TestGame.Text("ArenaStepPanel/Title"));
        Assert.Equal("150", TestGame.Text("ArenaStepPanel/ScoreNum"));
        // Attack score 150 lies in the third bracket (0~999).
        Assert.Equal("<size=32><color=#FFF4B9FF>Score </color></size>0~999", TestGame.Text(ROWS + "2/Score/Num"));
        // The player's bracket row gets task_item_bg_02 and other rows get task_item_bg_01. The
        // screen dump lists each image's name after its path.
        Assert.Contains(ROWS + "2/Bg  <task_item_bg_02>", TestGame.Screen());
        Assert.Contains(ROWS + "0/Bg  <task_item_bg_01>", TestGame.Screen());

        // Right turns the pages in order: attack score, defense score (40), then rank.
        TestGame.Tap("ArenaStepPanel/Right");
        Assert.Equal("<color=#FFF4B9FF>Rewards: </color>Defense score", TestGame.Text("ArenaStepPanel/Title"));
        Assert.Equal("40", TestGame.Text("ArenaStepPanel/ScoreNum"));
        TestGame.Tap("ArenaStepPanel/Right");
        // Rank 3 is in the first rank bracket (1~10).
        Assert.Contains(ROWS + "0/Bg  <task_item_bg_02>", TestGame.Screen());
        TestGame.Tap("HeadPanel/Back");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows(MAIN + "Fight")), TestGame.Screen());
    }
}
