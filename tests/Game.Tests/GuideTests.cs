using System.Collections.Generic;
using System.Linq;
using Xunit;

// J26 the tutorial of a new player: two scripted battles played by taps on the battle screen, taps
// limited to each step's cells, then the story; the finished tutorial is stored for the next start.
public class GuideTests
{
    const string TILES = "BattleMapPanel/Map/Tiles/Tile_";
    static readonly string[] Closers = { "DialoguePanel/Close", "GuideTipsPanel/OK", "HelpTipsPanel/Window/OK", "CombatReportPanel" };

    /// <summary>A new device: tap to start leads into the tutorial's first battle.</summary>
    static void StartNewPlayer(string device, List<string> commands = null)
    {
        TestGame.Start(device);
        TestGame.Server.Answer = (path, args) =>
        {
            commands?.Add(args.GetValueOrDefault("cmd") + " " + args.GetValueOrDefault("status"));
            return null;
        };
        TestGame.TapToStart();
    }

    /// <summary>
    /// Runs until the map waits for the player's tap or the story shows, closing dialogues, tips,
    /// help pages and the report as a player does; returns what it closed.
    /// </summary>
    static List<string> WaitForTurn()
    {
        List<string> closed = new List<string>();
        while (true)
        {
            BattleMapView map = null;
            Assert.True(TestGame.RunUntil(() => Closers.Any(TestGame.Shows) || TestGame.Shows("StoryNewPanel")
                || (map = Game.ViewManager.GetView<BattleMapView>()) != null && map.gameObject.activeSelf && map.inputEnabled, 60f), TestGame.Screen());
            if (!Closers.Any(TestGame.Shows))
            {
                return closed;
            }
            // A dialogue line types for a second before it takes taps; the report closes by itself.
            TestGame.RunUntil(() => false, 1.1f);
            string closer = Closers.FirstOrDefault(TestGame.Shows);
            if (closer != null)
            {
                TestGame.Tap(closer);
                closed.Add(closer);
            }
        }
    }

    [Fact]
    public void ANewPlayerPlaysTheTwoScriptedBattlesThenTheStoryOpensAndTheNextStartGoesToTheMainCity()
    {
        List<string> commands = new List<string>();
        StartNewPlayer("guide-device-1", commands);
        List<string> closed = new List<string>();
        // Each turn: the step's tip (none past the script), the hero's cell, the enemy's cell twice.
        foreach (string[] turn in new[] {
            new[] { "GuideTipAnimationPanel", "1_4", "4_4" }, new[] { null, "3_4", "4_4" }, new[] { null, "3_4", "4_4" },
            new[] { "GuideTipAnimationPanel2", "1_4", "4_3" }, new[] { "GuideTipAnimationPanel3", "1_3", "4_3" },
            new[] { "GuideTipAnimationPanel4", "3_3", "5_3" }, new[] { null, "2_3", "5_3" } })
        {
            closed.AddRange(WaitForTurn());
            Assert.True(turn[0] == null || TestGame.Shows(turn[0]), turn[0] + "\n" + TestGame.Screen());
            TestGame.Tap(TILES + turn[1]);
            TestGame.Tap(TILES + turn[2]);
            TestGame.Tap(TILES + turn[2]);
        }
        closed.AddRange(WaitForTurn());

        Assert.Equal("Chapter 1", TestGame.Text("StoryNewPanel/Title"));
        Assert.Single(closed, "GuideTipsPanel/OK");
        Assert.Equal(3, closed.Count(path => path == "HelpTipsPanel/Window/OK"));
        // No battle of the tutorial goes through the server; the end is stored once.
        Assert.DoesNotContain(commands, cmd => cmd.Contains("SiteCombat"));
        Assert.Single(commands, cmd => cmd.StartsWith("changeActorStatus") && cmd.Contains("\"guideIndex\":-1"));
        Assert.False(GameData.GuideEnable);

        TestGame.Relaunch("guide-device-1");
        TestGame.EnterMainCity();
    }

    [Fact]
    public void TapsOutsideTheStepsCellsAreIgnored()
    {
        StartNewPlayer("guide-device-2");
        WaitForTurn();
        Assert.True(TestGame.Shows("GuideTipAnimationPanel"), TestGame.Screen());

        // The enemy's cell is not the step's first cell: nobody is picked, nothing is shown.
        TestGame.Tap(TILES + "4_4");
        Assert.False(TestGame.Shows("BtlFacePanel/RoleInfo/Name"), TestGame.Screen());
        TestGame.Tap(TILES + "1_4");
        Assert.Equal("Gunter", TestGame.Text("BtlFacePanel/RoleInfo/Name"));
        Assert.False(TestGame.Shows("GuideTipAnimationPanel"), TestGame.Screen());

        // A blue cell the hero may reach is not the step's end cell: the hero stays picked where it is.
        TestGame.Tap(TILES + "2_4");
        Assert.True(TestGame.Shows("BattleMapPanel/Map/Roles/Role_1_4"), TestGame.Screen());
        Assert.Contains(TILES + "2_4  <tile_blue>", TestGame.Screen());
        TestGame.Tap(TILES + "4_4");
        Assert.Equal("Battle Forecast", TestGame.Text("BtlFacePanel/DPSInfo/SkillName"));
    }
}
