using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// J10 a site's combat played by taps on the battle screen (and J1 step 5, the resume of an
// unfinished combat): victory, the stamina check, the in-battle menu (revive, surrender) and the
// saved combat offered at the next start.
public class CombatTests
{
    const string TILES = "BattleMapPanel/Map/Tiles/Tile_";
    const string ROLES = "BattleMapPanel/Map/Roles/Role_";

    /// <summary>The site detail of Fort 3 (1-3: open, not passed; 1-4 after it locked).</summary>
    static void OpenFort3()
    {
        TestGame.Tap("MainCityPanel/Story");
        TestGame.Tap("WorldmapPanel/Scroll/Content/Map1/Buttons/Chapter1");
        TestGame.Tap("StoryNewPanel/Scroll/Content/Item[2]");
    }

    static bool PlayerTurn()
    {
        BattleMapView map = Game.ViewManager.GetView<BattleMapView>();
        return map != null && map.gameObject.activeSelf && map.inputEnabled && !TestGame.Shows("DialoguePanel");
    }

    /// <summary>
    /// Runs until the player may act (true) or the report shows (false); dialogues are read to the end.
    /// </summary>
    internal static bool WaitForTurn()
    {
        while (TestGame.RunUntil(() => PlayerTurn() || TestGame.Shows("DialoguePanel") || TestGame.Shows("CombatReportPanel"), 60f)
            && TestGame.Shows("DialoguePanel"))
        {
            TestGame.RunUntil(() => false, 1.1f);
            TestGame.Tap("DialoguePanel/Close");
        }
        Assert.True(PlayerTurn() || TestGame.Shows("CombatReportPanel"), TestGame.Screen());
        return !TestGame.Shows("CombatReportPanel");
    }

    /// <summary>
    /// Cell -> skeleton of the living roles, as the screen shows them (Role_x_y  spine=...); the
    /// figures that face the player's heroes (flipped) are marked "enemy".
    /// </summary>
    internal static Dictionary<string, string> Roles(string screen)
    {
        return screen.Split('\n').Where(line => line.StartsWith(ROLES))
            .ToDictionary(line => line.Substring(ROLES.Length, line.IndexOf(' ') - ROLES.Length), line => line.Substring(line.IndexOf("spine="))
                + (UiPaths.Find(line.Substring(0, line.IndexOf(' '))).GetComponent<Spine.Unity.SkeletonGraphic>().Skeleton.FlipX ? " enemy" : ""));
    }

    static int Distance(string a, string b)
    {
        int[] p = a.Split('_').Select(int.Parse).ToArray();
        int[] q = b.Split('_').Select(int.Parse).ToArray();
        return Math.Abs(p[0] - q[0]) + Math.Abs(p[1] - q[1]);
    }

    /// <summary>
    /// One hero acts by taps: the first hero that may still act is tapped; it strikes an enemy in
    /// reach (red cell: tapped twice, forecast then confirm) or walks to the blue cell nearest one.
    /// </summary>
    static void Act()
    {
        Dictionary<string, string> roles = Roles(TestGame.Screen());
        foreach (string hero in roles.Keys.Where(cell => !roles[cell].Contains("enemy")))
        {
            TestGame.Tap(TILES + hero);
            string screen = TestGame.Screen();
            List<string> enemies = roles.Keys.Where(cell => roles[cell].Contains("enemy")).ToList();
            List<string> lit = screen.Split('\n').Where(line => line.StartsWith(TILES) && line.Contains("<tile_"))
                .Select(line => line.Substring(TILES.Length, line.IndexOf(' ') - TILES.Length)).ToList();
            if (lit.Count == 0)
            {
                continue;
            }
            string target = enemies.FirstOrDefault(cell => screen.Contains(TILES + cell + "  <tile_red>"));
            if (target != null)
            {
                TestGame.Tap(TILES + target);
                Assert.Equal("Battle Forecast", TestGame.Text("BtlFacePanel/DPSInfo/SkillName"));
                TestGame.Tap(TILES + target);
            }
            else
            {
                TestGame.Tap(TILES + lit.Where(cell => !roles.ContainsKey(cell) && screen.Contains(TILES + cell + "  <tile_blue>"))
                    .OrderBy(cell => enemies.Min(enemy => Distance(cell, enemy))).First());
            }
            return;
        }
        Assert.Fail("no hero may act:\n" + TestGame.Screen());
    }

    internal static void PlayUntilOver()
    {
        for (int actions = 0; WaitForTurn(); actions++)
        {
            Assert.True(actions < 40, "no end of the combat:\n" + TestGame.Screen());
            Act();
        }
    }

    [Fact]
    public void AWonCombatPassesTheSiteOpensTheNextAndPaysItsRewardsOnce()
    {
        TestGame.Login();
        long crystals = GameData.actor.GetMoney(21);
        string chapter1 = GameData.actor.GetActorTask(2, 201).progress;
        string chapter2 = GameData.actor.GetActorTask(2, 204).progress;
        OpenFort3();
        TestGame.Tap("SiteDetailPanel/Attack");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("SitePreludePanel")), TestGame.Screen());
        Assert.Equal("Fort 3", TestGame.Text("SitePreludePanel/Name"));

        PlayUntilOver();
        Assert.True(TestGame.Shows("CombatReportPanel/stage_clear"), TestGame.Screen());
        TestGame.Tap("CombatReportPanel");

        Assert.True(TestGame.RunUntil(() => TestGame.Shows("AwardPanel")), TestGame.Screen());
        Assert.Equal("5", TestGame.Text("AwardPanel/Layout/Article[0]/Amount"));
        Assert.Equal(crystals + 5, GameData.actor.GetMoney(21));
        TestGame.Tap("AwardPanel/Confirm");
        // The quests the win advanced are shown one by one.
        Assert.True(TestGame.Shows("TaskProgressPanel"), TestGame.Screen());
        while (TestGame.Shows("TaskProgressPanel"))
        {
            TestGame.Tap("TaskProgressPanel/Confirm");
        }
        Assert.True(TestGame.Shows("StoryNewPanel/Scroll/Content/Item[2]/Complete"), TestGame.Screen());
        Assert.True(TestGame.Shows("StoryNewPanel/Scroll/Content/Item[3]/Tip"), TestGame.Screen());
        Assert.Equal(0, GameData.actor.GetActorSite(DataHelper.GetSite(100104)).status);
        Assert.Equal("", CombatManager.GetInstance().LoadLocalCombatReport());
        // A win in chapter 1 moves "Clear chapter 1", not "Clear chapter 2".
        Assert.Equal(int.Parse(chapter1) + 1, int.Parse(GameData.actor.GetActorTask(2, 201).progress));
        Assert.Equal(chapter2, GameData.actor.GetActorTask(2, 204).progress);

        // Won again, the passed site pays nothing.
        TestGame.Tap("StoryNewPanel/Scroll/Content/Item[2]");
        TestGame.Tap("SiteDetailPanel/Attack");
        PlayUntilOver();
        TestGame.Tap("CombatReportPanel");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("StoryNewPanel") && !TestGame.Shows("CombatReportPanel")), TestGame.Screen());
        Assert.False(TestGame.Shows("AwardPanel"), TestGame.Screen());
        Assert.Equal(crystals + 5, GameData.actor.GetMoney(21));
    }

    [Fact]
    public void ShortStaminaOpensTheRefillFirstAndTheCombatStartsOnceItIsRefilled()
    {
        TestGame.Login();
        OpenFort3();
        // Stamina spent down to 3 (Fort 3 costs 7); the refill takes one article 32 (3 held).
        GameData.actor.stamina.value = 3;
        bool started = false;
        TestGame.Server.Answer = (path, args) =>
        {
            started |= args.GetValueOrDefault("cmd") == "startSiteCombat";
            return null;
        };

        TestGame.Tap("SiteDetailPanel/Attack");
        Assert.True(TestGame.Shows("BuyStaminaConsumePanel"), TestGame.Screen());
        Assert.Contains("3</color><color=#FFC51DFF> → 2", TestGame.Text("BuyStaminaConsumePanel/Amount"));
        Assert.False(started);

        TestGame.Tap("BuyStaminaConsumePanel/Use");
        Assert.Equal("Stamina restored.", TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("SitePreludePanel")), TestGame.Screen());
        Assert.True(started);
        Assert.Equal(99 - 7, GameData.actor.stamina.value);
        Assert.Equal(2, GameData.actor.GetActorArticle(32).amount);
    }

    [Fact]
    public void TheMenuRevivesWithTheItemAndSurrenderLosesTheSiteResendingTheResultAfterAnError()
    {
        TestGame.Login();
        OpenFort3();
        TestGame.Tap("SiteDetailPanel/Attack");
        WaitForTurn();

        TestGame.Tap("BtlFacePanel/Menu");
        Assert.Equal("Fort 3 1-3", TestGame.Text("CombatSetPanel/Title"));
        Assert.Equal("<size>Defeat all enemies.</size>", TestGame.Text("CombatSetPanel/PassContent"));
        TestGame.Tap("CombatSetPanel/Revive");
        Assert.Equal("x2", TestGame.Text("RebirthTipPanel/Amount"));
        TestGame.Tap("RebirthTipPanel/Buttons/Blue");
        Assert.Equal(1, GameData.actor.GetActorArticle(34).amount);
        WaitForTurn();

        Dictionary<string, string> finish = null;
        TestGame.Server.Answer = (path, args) =>
        {
            if (args.GetValueOrDefault("cmd") != "finishSiteCombat")
            {
                return null;
            }
            // The first result is refused; the retry gets through.
            bool first = finish == null;
            finish = args;
            return first ? TestGame.Error(1) : null;
        };
        TestGame.Tap("BtlFacePanel/Menu");
        TestGame.Tap("CombatSetPanel/Surrender");
        Assert.Equal("Give up this battle?", TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("CombatReportPanel/game_over")), TestGame.Screen());
        TestGame.Tap("CombatReportPanel");

        Assert.True(TestGame.RunUntil(() => TestGame.Text("AlertPanel/Content/Text") == "The battle result could not be sent."), TestGame.Screen());
        TestGame.Tap("AlertPanel/Buttons/Blue");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("StoryNewPanel")), TestGame.Screen());
        Assert.Equal("1", finish["cost1"]);
        Assert.Contains("\"status\":2", finish["report"]);
        Assert.False(TestGame.Shows("AwardPanel") || TestGame.Shows("StoryNewPanel/Scroll/Content/Item[2]/Complete"), TestGame.Screen());
        Assert.Equal(0, GameData.actor.GetActorSite(DataHelper.GetSite(100103)).status);
    }

    [Fact]
    public void TheDangerAreaSwitchedOnBeforeTheFirstTurnShowsWhenTheTurnBegins()
    {
        TestGame.Login();
        OpenFort3();
        TestGame.Tap("SiteDetailPanel/Attack");
        // The HUD is up during the round banner, before the engine has sent any range.
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("BtlFacePanel/Danger")), TestGame.Screen());
        Assert.False(PlayerTurn());
        Assert.DoesNotContain("[Exception]", TestGame.ErrorLog(() => TestGame.Tap("BtlFacePanel/Danger")));
        WaitForTurn();
        Assert.Contains("BattleMapPanel/Map/Danger/DangerTile", TestGame.Screen());
        // Each piece stands on a grid point of the 6x8 map (90 a tile), where tiles meet.
        Assert.All(DangerPieces(), point => Assert.True(point.x % 90 == 0 && point.y % 90 == 0
            && point.x >= 0 && point.x <= 540 && point.y <= 0 && point.y >= -720, point.ToString()));
        // The defence's reach of a lone tile (3, 2) is outlined at that tile's four corners.
        UiPaths.Find("BattleMapPanel/Map/Danger").GetComponent<DangerRange>().RefreshRange(new List<Range> { new Range {
            id = "lone", teamType = CombatConstant.COMBAT_TEAM_TYPE_DEFENSE,
            dangerArea = new List<Vector5> { new Vector5(3, 2) }, reachable = new List<Vector5>() } });
        Assert.Equal(new[] { "(270, -180)", "(270, -270)", "(360, -180)", "(360, -270)" },
            DangerPieces().Select(point => "(" + point.x + ", " + point.y + ")").OrderBy(point => point));
    }

    /// <summary>Local points of the danger outline's pieces on screen (blanked ones aside).</summary>
    static IEnumerable<UnityEngine.Vector3> DangerPieces()
    {
        return TestGame.Screen().Split('\n').Where(line => line.StartsWith("BattleMapPanel/Map/Danger/DangerTile") && line.Contains("<tile_"))
            .Select(line => UiPaths.Find(line.Substring(0, line.IndexOf("/Image"))).transform.localPosition).ToList();
    }

    /// <summary>The app opened again: start screen, announcement closed, tap to start.</summary>
    static void Reopen()
    {
        TestGame.Relaunch();
        TestGame.TapToStart();
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("AlertPanel") || TestGame.Shows("MainCityPanel")), TestGame.Screen());
    }

    [Fact]
    public void AnUnfinishedCombatIsOfferedAtTheNextStartResumedWhereItWasOrGivenUp()
    {
        TestGame.Login();
        OpenFort3();
        TestGame.Tap("SiteDetailPanel/Attack");
        WaitForTurn();
        TestGame.Tap(TILES + "0_2");
        TestGame.Tap(TILES + "1_1");
        WaitForTurn();

        Reopen();
        Assert.Equal("An unfinished battle was found. Resume it?", TestGame.Text("AlertPanel/Content/Text"));
        Assert.Equal("Resume", TestGame.Text("AlertPanel/Buttons/Blue/Label"));
        TestGame.Tap("AlertPanel/Buttons/Blue");
        WaitForTurn();
        Assert.True(TestGame.Shows(ROLES + "1_1") && !TestGame.Shows(ROLES + "0_2"), TestGame.Screen());
        // The moved hero has acted: its tap picks nobody.
        TestGame.Tap(TILES + "1_1");
        Assert.DoesNotContain("<tile_", TestGame.Screen());

        Reopen();
        Assert.Equal("Quit", TestGame.Text("AlertPanel/Buttons/Red/Label"));
        TestGame.Tap("AlertPanel/Buttons/Red");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("MainCityPanel")), TestGame.Screen());
        Reopen();
        Assert.True(TestGame.Shows("MainCityPanel") && !TestGame.Shows("AlertPanel/Buttons/Red"), TestGame.Screen());
    }
}
