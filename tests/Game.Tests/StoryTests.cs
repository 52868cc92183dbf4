/*
 * Opens story screens by tapping UI paths from a fresh login and checks what they list. It then
 * taps Attack on a site and inspects the startSiteCombat arguments. WatchCombatStart installs a
 * server hook that records those arguments in a static field while the default server still
 * answers. The test waits for that field, then for the site's cost to come off the seeded stamina
 * of 60. The tower test re-enters the tower until a floor draws the site it needs, because each
 * entry draws anew.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// J9 story (world map, chapter, site detail), J11 weekly story, J12 training tower, J13 chain
// challenge; the locked site and the difficulty cycle. Combat itself (J10) is CombatTests'.
public class StoryTests
{
    /// <summary>
    /// Path of the chapter screen's site list; Item[n] is the n-th shown site.
    /// </summary>
    const string SITES = "StoryNewPanel/Scroll/Content/";

    /// <summary>
    /// Arguments of the last recorded startSiteCombat; null until one is seen.
    /// </summary>
    static Dictionary<string, string> _combatStart;

    /// <summary>Keeps the arguments of the next startSiteCombat (the server still answers it).</summary>
    static void WatchCombatStart()
    {
        // Reset first, so waiting for a non-null value only succeeds on a call made after this
        // point.
        _combatStart = null;
        TestGame.Server.Answer = (path, args) =>
        {
            if (args.GetValueOrDefault("cmd") == "startSiteCombat")
            {
                _combatStart = args;
            }
            // Null leaves the reply to the server's default, so the combat still starts.
            return null;
        };
    }

    /// <summary>
    /// Logs in, opens the world map and taps the chapter's button on the first map.
    /// </summary>
    static void OpenChapter(int chapter)
    {
        TestGame.Login();
        TestGame.Tap("MainCityPanel/Story");
        TestGame.Tap("WorldmapPanel/Scroll/Content/Map1/Buttons/Chapter" + chapter);
    }

    [Fact]
    public void AChapterSiteShowsItsCostAndRewardsAndAttackStartsItsCombat()
    {
        OpenChapter(1);
        Assert.Equal("Chapter 1", TestGame.Text("StoryNewPanel/Title"));
        Assert.Equal("Fort 3", TestGame.Text(SITES + "Item[2]/Name"));
        // Site 3 is the open site of chapter 1001 and is marked with a tip.
        Assert.True(TestGame.Shows(SITES + "Item[2]/Tip"));

        TestGame.Tap(SITES + "Item[2]");
        Assert.Equal("Fort 3", TestGame.Text("SiteDetailPanel/Name"));
        Assert.Equal("Cost   7", TestGame.Text("SiteDetailPanel/Cost"));
        Assert.Equal("  5  100", TestGame.Text("SiteDetailPanel/AwardContent"));
        // The first reward shows the crystal icon.
        Assert.Contains("SiteDetailPanel/AwardContent/icon_0  <icon_crystal>", TestGame.Screen());
        Assert.False(TestGame.Shows("SiteDetailPanel/PassAwardLabel"));

        WatchCombatStart();
        TestGame.Tap("SiteDetailPanel/Attack");
        Assert.True(TestGame.RunUntil(() => _combatStart != null, 5f), TestGame.Screen());
        // The chapter id and the site's sn go as cid and ssn; a story site sends no generated
        // enemies, so enemyForm is the text null.
        Assert.Equal("1001", _combatStart["cid"]);
        Assert.Equal("3", _combatStart["ssn"]);
        Assert.Equal("null", _combatStart["enemyForm"]);
        // The site's cost of 7 comes off the seeded stamina: 60 - 7 = 53.
        Assert.True(TestGame.RunUntil(() => GameData.actor.stamina.value == 53, 5f));
    }

    [Fact]
    public void APassedSiteShowsNoRewardsAndLockedSitesStayHidden()
    {
        OpenChapter(1);
        TestGame.Tap(SITES + "Item[0]");
        Assert.Equal("Reward already received", TestGame.Text("SiteDetailPanel/PassAwardLabel"));
        // A passed site shows the already-received label in place of its rewards.
        Assert.False(TestGame.Shows("SiteDetailPanel/AwardContent"));
        TestGame.Tap("SiteDetailPanel/Back");

        Assert.True(TestGame.Shows(SITES + "Item[2]/Tip"));
        // Sites 4 and 5 are locked, so only three items are listed.
        Assert.False(TestGame.Shows(SITES + "Item[3]") || TestGame.Shows(SITES + "Item[4]"), TestGame.Screen());
    }

    [Fact]
    public void TheDifficultyCyclesNormalHardLunaticAndEachStartsAtItsFirstChapter()
    {
        OpenChapter(2);
        Assert.Equal("River 1", TestGame.Text(SITES + "Item[0]/Name"));

        TestGame.Tap("StoryNewPanel/Model");
        Assert.Equal("Hard", TestGame.Text("StoryNewPanel/Model/Label"));
        // Hard starts at its own first chapter, which lists only one site.
        Assert.Equal("Hard Fort 1", TestGame.Text(SITES + "Item[0]/Name"));
        Assert.False(TestGame.Shows(SITES + "Item[1]"));

        TestGame.Tap("StoryNewPanel/Model");
        Assert.Equal("Lunatic", TestGame.Text("StoryNewPanel/Model/Label"));
        // Lunatic lists no sites at all.
        Assert.False(TestGame.Shows(SITES + "Item[0]"));

        TestGame.Tap("StoryNewPanel/Model");
        Assert.Equal("Normal", TestGame.Text("StoryNewPanel/Model/Label"));
        // Back on Normal the screen shows chapter 1, not the chapter 2 opened before cycling.
        Assert.Equal("Chapter 1", TestGame.Text("StoryNewPanel/Title"));
        Assert.Equal("Fort 1", TestGame.Text(SITES + "Item[0]/Name"));
    }

    [Fact]
    public void TheWorldMapShowsTheOpenChaptersAndTheArrowsMoveToTheNextOpenMap()
    {
        TestGame.Login();
        TestGame.Tap("MainCityPanel/Story");
        Assert.True(TestGame.Shows("WorldmapPanel/Scroll/Content/Map1/Buttons/Chapter2"));
        Assert.False(TestGame.Shows("WorldmapPanel/Scroll/Content/Map1/Buttons/Chapter3"));
        // Chapter 3 is not open, so its button is hidden and its mask shown; the first map has no
        // Left arrow.
        Assert.True(TestGame.Shows("WorldmapPanel/Scroll/Content/Map1/Masks/Mask3"));
        Assert.False(TestGame.Shows("WorldmapPanel/Controls/Left"));

        TestGame.RunUntil(() => false, 1f); // the arrows rest 0.5 s after each move
        TestGame.Tap("WorldmapPanel/Controls/Right");
        Assert.True(TestGame.RunUntil(() => TestGame.Text("WorldmapPanel/Controls/Title") == "Adventure", 5f), TestGame.Screen());
        // The Adventure map is the last, so its Right arrow is hidden.
        Assert.False(TestGame.Shows("WorldmapPanel/Controls/Right"));
        TestGame.Tap("WorldmapPanel/Scroll/Content/Map2/Buttons/Chapter1");
        Assert.Equal("Far Kingdom 1", TestGame.Text(SITES + "Item[0]/Name"));

        TestGame.Tap("HeadPanel/Back");
        // Back from the chapter returns to the world map, still on the second map.
        Assert.True(TestGame.Shows("WorldmapPanel/Scroll/Content/Map2/Buttons/Chapter1"), TestGame.Screen());
    }

    [Fact]
    public void AChapterOpenedByAWinShowsOnTheWorldMapAfterItsAnimation()
    {
        OpenChapter(1);
        // The map the chapter screen opens after a win that opened chapter 2.
        Game.ViewManager.OpenWorldMapView(new Tuple<int, int>(1, 2));
        // The button shows only after the opening animation, so the test waits up to 2 s.
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("WorldmapPanel/Scroll/Content/Map1/Buttons/Chapter2"), 2f), TestGame.Screen());
        TestGame.Tap("WorldmapPanel/Scroll/Content/Map1/Buttons/Chapter2");
        Assert.Equal("Chapter 2", TestGame.Text("StoryNewPanel/Title"));
    }

    [Fact]
    public void TheWeeklyListShowsTheWeeklyChaptersAndASiteAttackStartsThatSite()
    {
        TestGame.Login();
        TestGame.Tap("MainCityPanel/Weekly");
        Assert.Equal("Trial of Alfred", TestGame.Text("SpecialStoryPanel/Scroll/Content/storyItem0/Title"));
        Assert.Equal("Test of Lyn", TestGame.Text("SpecialStoryPanel/Scroll/Content/storyItem1/Title"));

        TestGame.Tap("SpecialStoryPanel/Scroll/Content/storyItem0");
        Assert.Equal("Hero Trial", TestGame.Text("SpecialStoryHeroPanel/Title"));
        Assert.Equal("Trial 1", TestGame.Text("SpecialStoryHeroPanel/Scroll/Content/storyItem0/Name"));
        Assert.Equal("8", TestGame.Text("SpecialStoryHeroPanel/Scroll/Content/storyItem0/Cost"));
        // The hero trial lists a single site, which costs 8.
        Assert.False(TestGame.Shows("SpecialStoryHeroPanel/Scroll/Content/storyItem1"));

        TestGame.Tap("SpecialStoryHeroPanel/Scroll/Content/storyItem0");
        Assert.Equal("Trial 1", TestGame.Text("SiteDetailPanel/Name"));
        WatchCombatStart();
        TestGame.Tap("SiteDetailPanel/Attack");
        Assert.True(TestGame.RunUntil(() => _combatStart != null, 5f), TestGame.Screen());
        // The weekly chapter's id and its first site go as cid and ssn.
        Assert.Equal("8001", _combatStart["cid"]);
        Assert.Equal("1", _combatStart["ssn"]);
    }

    [Fact]
    public void TheTowerShowsItsOpenFloorsAndAttackSendsTheFloorsGeneratedEnemies()
    {
        TestGame.Login();
        TestGame.Tap("MainCityPanel/TrainingTower");
        const string FLOOR = "TrainingTowerPanel/Scroll/Content/Floor[2]";
        Assert.Equal("Floor 1", TestGame.Text("TrainingTowerPanel/Scroll/Content/Floor[1]/Name"));
        Assert.Equal("Floor 2", TestGame.Text(FLOOR + "/Name"));
        // Floors 1 and 2 are open; floor 3 is not shown.
        Assert.False(TestGame.Shows("TrainingTowerPanel/Scroll/Content/Floor[3]"));

        // Each entry draws every floor's site again: enter until floor 2 drew its second site, which
        // the actor has not reached yet (a floor's sites are its variants: any of them is fought).
        TrainingLayerCell cell = UiPaths.Find(FLOOR).GetComponent<TrainingLayerCell>();
        // Up to ten re-entries; if floor 2 never draws sn 2, the id check below fails.
        for (int i = 0; i < 10 && cell.randomSite.sn != 2; i++)
        {
            TestGame.Tap("HeadPanel/Back");
            TestGame.Tap("MainCityPanel/TrainingTower");
            // Re-entry builds new cells, so the component is fetched again each time.
            cell = UiPaths.Find(FLOOR).GetComponent<TrainingLayerCell>();
        }
        Assert.Equal(202, cell.randomSite.id);
        Assert.Equal(3, cell.combatEnemies.Count);
        // The floor's level label uses the highest level among its generated enemies.
        Assert.Equal("Enemy Lv." + cell.combatEnemies.Max(e => e.combatEnemy.level), TestGame.Text(FLOOR + "/Level"));

        TestGame.Tap(FLOOR);
        Assert.Equal(cell.randomSite.name, TestGame.Text("SiteDetailPanel/Name"));
        WatchCombatStart();
        TestGame.Tap("SiteDetailPanel/Attack");
        Assert.True(TestGame.RunUntil(() => _combatStart != null, 5f), TestGame.Screen());
        // The tower goes as cid 2 with the drawn site's sn, and enemyForm carries the floor's
        // generated enemies encoded as JSON.
        Assert.Equal("2", _combatStart["cid"]);
        Assert.Equal(cell.randomSite.sn.ToString(), _combatStart["ssn"]);
        Assert.Equal(JSON.Encode(CombatEnemyForm.Initialize(cell.combatEnemies)), _combatStart["enemyForm"]);
        // The tower site takes 10 stamina: 60 - 10 = 50.
        Assert.True(TestGame.RunUntil(() => GameData.actor.stamina.value == 50, 5f), TestGame.Screen());
    }

    [Fact]
    public void TheChainChallengeButtonOpensTheChallengesAndAChallengeItsStages()
    {
        TestGame.Login();
        Assert.Equal("Chain Challenge", TestGame.Text("MainCityPanel/ChainChallenge/Label"));
        TestGame.Tap("MainCityPanel/ChainChallenge");
        Assert.Equal("The Dark Castle", TestGame.Text("ChainChallengePanel/Scroll/Content/chainChallengeItem0/Name"));
        Assert.Equal("The Old Gate", TestGame.Text("ChainChallengePanel/Scroll/Content/chainChallengeItem1/Name"));
        // Two challenges are listed and there is no third item.
        Assert.False(TestGame.Shows("ChainChallengePanel/Scroll/Content/chainChallengeItem2"));

        TestGame.Tap("ChainChallengePanel/Scroll/Content/chainChallengeItem0");
        Assert.Equal("The Dark Castle", TestGame.Text("ChainChallengeChapterPanel/Title"));
        // The chosen challenge lists its stages, and the third is The Throne.
        Assert.Equal("The Throne", TestGame.Text("ChainChallengeChapterPanel/Scroll/Content/chainChapterItem2/Num"));

        TestGame.Tap("HeadPanel/Back");
        // Back returns to the challenge list.
        Assert.True(TestGame.Shows("ChainChallengePanel/Scroll/Content/chainChallengeItem1"), TestGame.Screen());
    }
}
