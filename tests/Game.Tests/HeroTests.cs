/*
 * Covers the hero screen's tabs end to end: team editing, rename, list sorting, level up, advance
 * and merge. Each is driven by taps and long presses through TestGame and checked against both the
 * rendered UI and GameData.actor. The helpers open the screen, dismiss a tab's first-time help,
 * read sprite names, test tappability from the TestGame.Screen dump, and read article amounts. The
 * last test scripts server refusals through TestGame.Server.Answer and checks that local data
 * stays unchanged.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

// J16 teams, rename and sort; J17 level up (and HeroUpgradeView's cost rules); J18 advance; J19
// merge; the server's refusals. Seeded heroes (id: kind, star, level): 1: 1101 5★ 40, 2: 1201 4★ 20,
// 3: 1301 3★ 10 (grade 1), 4: 1401 3★ 1, 5: 1901 4★ 15, 6: 1301 3★ 1, 7: 1501 2★ 1.
public class HeroTests
{
    const string LIST = "MainHeroPanel/HeroList/Scroll/Content/";
    const string UP = "MainHeroPanel/Upgrade/";

    /// <summary>
    /// With no tab, the screen stays on the view it opens with, which the team, rename and sort
    /// tests use.
    /// </summary>
    static void OpenHeroes(string tab = null)
    {
        TestGame.Login();
        TestGame.Tap("MainButtonPanel/Hero");
        if (tab != null)
        {
            OpenTab(tab);
        }
    }

    /// <summary>Opens the hero screen's tab and closes its first-time help.</summary>
    static void OpenTab(string tab)
    {
        TestGame.Tap("MainHeroPanel/Tabs/" + tab);
        // The help may appear a little later, so frames run for up to 2 s; the screen dump serves
        // as the failure message.
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("HelpTipsPanel"), 2f), TestGame.Screen());
        TestGame.Tap("HelpTipsPanel/Window/OK");
    }

    static string Sprite(string path)
    {
        // Returns the sprite name of the Image at the path, such as head_1101.
        return UiPaths.Find(path).GetComponent<Image>().sprite.name;
    }

    static bool Tappable(string path)
    {
        // Relies on the dump listing an active button as "path  [tap]" on its own line; an absent
        // or untappable path gives false.
        return TestGame.Screen().Contains(path + "  [tap]\n");
    }

    static int Amount(int articleId)
    {
        ActorArticle article = GameData.actor.GetActorArticle(articleId);
        // An absent entry counts as zero, so a used-up article reads 0 whether it is kept or
        // removed.
        return article == null ? 0 : article.amount;
    }

    [Fact]
    public void TeamChangesAreSentOnLeavingAndShownAgain()
    {
        OpenHeroes();
        // Two Right steps select team 3. In list order (star, then level), cell0 holds heroes 1,
        // 2, 5 and 3, and cell1 holds 4, 6 and 7. The four taps therefore put heroes 1, 2, 7 and 4
        // into slots 1 to 4.
        TestGame.Tap("MainHeroPanel/Team/Right");
        TestGame.Tap("MainHeroPanel/Team/Right");
        Assert.Equal("Team 3", TestGame.Text("MainHeroPanel/Team/Name"));
        TestGame.Tap(LIST + "heroHeadItemCell0/Head0");
        TestGame.Tap(LIST + "heroHeadItemCell0/Head1");
        TestGame.Tap(LIST + "heroHeadItemCell1/Head2");
        TestGame.Tap(LIST + "heroHeadItemCell1/Head0");
        Assert.True(TestGame.Shows(LIST + "heroHeadItemCell1/Head0/Choose"));
        // Four slots: a fifth hero does not join the full team, it is only selected (Undo clears
        // the selection first, then removes the member in slot 4).
        TestGame.Tap(LIST + "heroHeadItemCell0/Head2");
        Assert.False(TestGame.Shows(LIST + "heroHeadItemCell0/Head2/Choose"));
        TestGame.Tap(LIST + "heroHeadItemCell0/Undo");
        TestGame.Tap(LIST + "heroHeadItemCell0/Undo");
        Assert.False(TestGame.Shows(LIST + "heroHeadItemCell1/Head0/Choose"));
        // Tapping slot 1 and then slot 2 swaps them, so slots 1 to 3 hold heroes 2, 1 and 7, and
        // slot 4 is empty.
        TestGame.Tap("MainHeroPanel/Team/Slots/Slot1");
        TestGame.Tap("MainHeroPanel/Team/Slots/Slot2");

        TestGame.Tap("MainButtonPanel/MainCity");
        // The team is read from GameData only after leaving for the main city, where the changes
        // are sent.
        ActorHeroTeam team = GameData.actor.teams[3];
        Assert.Equal(new long[] { 2, 1, 7 }, new[] { 1, 2, 3 }.Select(sn => team.members[sn].actorHeroId));
        Assert.Equal(3, team.members.Count);

        TestGame.Tap("MainButtonPanel/Hero");
        Assert.Equal("Team 3", TestGame.Text("MainHeroPanel/Team/Name"));
        Assert.Equal("head_1201", Sprite("MainHeroPanel/Team/Slots/Slot1/Head"));
        Assert.Equal("head_1101", Sprite("MainHeroPanel/Team/Slots/Slot2/Head"));
        Assert.Equal("head_1501", Sprite("MainHeroPanel/Team/Slots/Slot3/Head"));
        Assert.True(TestGame.Shows("MainHeroPanel/Team/Slots/Slot4/Empty"));
    }

    [Fact]
    public void RenameRefusesABlankNameAndShowsTheNewOne()
    {
        OpenHeroes();
        TestGame.Tap("MainHeroPanel/Team/Rename");
        Assert.False(Tappable("ChangeTeamNamePanel/Confirm"));
        // The whitespace is trimmed away on input, so the field stays empty and Confirm stays
        // disabled.
        TestGame.Type("ChangeTeamNamePanel/Input", "   ");
        Assert.Equal("", UiPaths.Find("ChangeTeamNamePanel/Input").GetComponent<InputField>().text);
        Assert.Equal("Enter a team name", TestGame.Text("ChangeTeamNamePanel/Tips"));
        Assert.False(Tappable("ChangeTeamNamePanel/Confirm"));

        TestGame.Type("ChangeTeamNamePanel/Input", "Vanguard");
        Assert.True(Tappable("ChangeTeamNamePanel/Confirm"));
        // Only the rename request carries teamSn. Error 2011 becomes the alert, and the old name
        // stays.
        TestGame.Server.Answer = (path, args) => args.ContainsKey("teamSn") ? TestGame.Error(2011) : null;
        TestGame.Tap("ChangeTeamNamePanel/Confirm");
        Assert.Equal("This cannot be done now.", TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");
        Assert.Equal("Team 1", TestGame.Text("MainHeroPanel/Team/Name"));

        TestGame.Server.Answer = null;
        // The panel is still open after the refusal, so the same input is confirmed again and now
        // accepted.
        TestGame.Tap("ChangeTeamNamePanel/Confirm");
        Assert.False(TestGame.Shows("ChangeTeamNamePanel"));
        Assert.Equal("Vanguard", TestGame.Text("MainHeroPanel/Team/Name"));
        Assert.Equal("Vanguard", GameData.actor.teams[1].name);
    }

    [Fact]
    public void TheListIsSortedByStarThenLevelOrByTheChosenStatWithItsValueShown()
    {
        OpenHeroes();
        string[] heads = { "heroHeadItemCell0/Head0", "heroHeadItemCell0/Head1", "heroHeadItemCell0/Head2", "heroHeadItemCell0/Head3",
            "heroHeadItemCell1/Head0", "heroHeadItemCell1/Head1", "heroHeadItemCell1/Head2" };
        // The default order is star descending, then level descending: the 5★ hero, the two 4★
        // heroes at levels 20 and 15, then the 3★ heroes.
        Assert.Equal(new[] { "head_1101", "head_1201", "head_1901", "head_1301", "head_1401", "head_1301", "head_1501" },
            heads.Select(h => Sprite(LIST + h)));

        TestGame.Tap("MainHeroPanel/HeroList/Sort");
        Assert.True(TestGame.Shows("HeroChooseSortOrderPanel/Star/Selected"));
        TestGame.Tap("HeroChooseSortOrderPanel/Hp");
        Assert.False(TestGame.Shows("HeroChooseSortOrderPanel"));
        Assert.Equal("Sort: HP", TestGame.Text("MainHeroPanel/HeroList/Sort/Label"));
        // The value text is markup such as <color=...>1234</color>. Splitting on > and < gives "",
        // "color=...", "1234", …, so index 2 is the number.
        int[] hp = heads.Select(h => int.Parse(TestGame.Text(LIST + h + "/Value").Split('>', '<')[2])).ToArray();
        Assert.Equal(hp.OrderByDescending(v => v), hp);
        // The largest total HP must come first, and star icons are hidden while a stat sort is
        // active.
        Assert.Equal(GameData.actor.heroes.Values.Max(h => h.CalculateTotalAttributes().hp), hp[0]);
        Assert.False(TestGame.Shows(LIST + "heroHeadItemCell0/Head0/Star"));
    }

    [Fact]
    public void LevellingUpByTwoLevelsSpendsTheBadgesThenJewels()
    {
        OpenHeroes("Upgrade");
        int jewels = Amount(45);
        // On this tab Head2 is hero 3 at Lv.10. The target starts at the next level, 11, so one
        // Right step makes it 12.
        TestGame.Tap(LIST + "heroHeadItemCell0/Head2");
        Assert.Equal("Lv.10", TestGame.Text(UP + "Attrs/CurrentLevel"));
        TestGame.Tap(UP + "Right");
        Assert.Equal("Lv.12", TestGame.Text(UP + "TargetLevel"));
        TestGame.Tap(UP + "UpgradeBtn");
        // Lv.12 needs 6600 exp; the hero holds 4500 + 30: 1500 red badges (all), 570 jewels.
        Assert.Equal("Level up to Lv.12", TestGame.Text("HeroLevelUpConfirmPanel/Title"));
        // The confirm panel previews the jewel stock after those 570 are taken, with thousands
        // separators.
        Assert.Contains("→ " + (jewels - 570).ToString("N0"), TestGame.Text("HeroLevelUpConfirmPanel/Art2/Amount"));
        TestGame.Tap("HeroLevelUpConfirmPanel/Confirm");

        Assert.Equal(12, GameData.actor.GetActorHero(3).level);
        // Article 42 is used up, and article 45 falls by exactly 570.
        Assert.Equal(0, Amount(42));
        Assert.Equal(jewels - 570, Amount(45));
        Assert.Equal("Lv.12", TestGame.Text("MainHeroPanel/Info/Content/Level"));
        Assert.Equal("10", TestGame.Text("HeroLevelUpedInfoPanel/Lv/Value"));
        Assert.Equal("12", TestGame.Text("HeroLevelUpedInfoPanel/Lv/After"));
        TestGame.Tap("HeroLevelUpedInfoPanel/OK");
        Assert.False(TestGame.Shows("HeroLevelUpedInfoPanel"));
    }

    [Fact]
    public void LevelStepsStayBetweenNextLevelAndTheCapAndTheCostFallsOnTheBadgeFirst()
    {
        OpenHeroes("Upgrade");
        string jewels = Amount(45).ToString("N0");
        // Head3 is hero 4 at Lv.1. The target starts at Lv.2 with Left hidden, since it may not go
        // below the next level. Art1 bears the cost first (100 of the 400 held), so Art2 shows 0
        // against the jewel stock.
        TestGame.Tap(LIST + "heroHeadItemCell0/Head3");
        Assert.Equal("Lv.1", TestGame.Text(UP + "Attrs/CurrentLevel"));
        Assert.Equal("Lv.2", TestGame.Text(UP + "TargetLevel"));
        Assert.False(TestGame.Shows(UP + "Left"));
        Assert.Equal("<color=#FFC51DFF>100</color>/<color=#FFFFFFFF>400</color>", TestGame.Text(UP + "Art1/Amount"));
        Assert.Equal("<color=#FFC51DFF>0</color>/<color=#FFFFFFFF>" + jewels + "</color>", TestGame.Text(UP + "Art2/Amount"));

        TestGame.Tap(UP + "Right");
        TestGame.Tap(UP + "Right");
        Assert.Equal("Lv.4", TestGame.Text(UP + "TargetLevel"));
        // Lv.4 costs 600 in all: Art1's 400 are used up, and Art2 pays the remaining 200.
        Assert.Equal("<color=#FFC51DFF>400</color>/<color=#FFFFFFFF>400</color>", TestGame.Text(UP + "Art1/Amount"));
        Assert.Equal("<color=#FFC51DFF>200</color>/<color=#FFFFFFFF>" + jewels + "</color>", TestGame.Text(UP + "Art2/Amount"));
        Assert.True(Tappable(UP + "UpgradeBtn"));
        TestGame.Tap(UP + "Left");
        TestGame.Tap(UP + "Left");
        Assert.Equal("Lv.2", TestGame.Text(UP + "TargetLevel"));
        Assert.False(TestGame.Shows(UP + "Left"));

        // Holding Right repeats the step. After one second the target lands anywhere from Lv.5 to
        // Lv.10, so only a range is checked.
        TestGame.Press(UP + "Right", 1f);
        int held = int.Parse(TestGame.Text(UP + "TargetLevel").Substring(3));
        Assert.InRange(held, 5, 10);
        TestGame.Press(UP + "Right", 5f);
        // A longer hold stops at the cap, Lv.40, where Right is hidden. The 77,600 jewels needed
        // exceed the stock, so the amount switches colour and Upgrade cannot be tapped.
        Assert.Equal("Lv.40", TestGame.Text(UP + "TargetLevel"));
        Assert.False(TestGame.Shows(UP + "Right"));
        Assert.Equal("<color=#FF9076FF>77,600</color>/<color=#FFFFFFFF>" + jewels + "</color>", TestGame.Text(UP + "Art2/Amount"));
        Assert.False(Tappable(UP + "UpgradeBtn"));
    }

    [Fact]
    public void AdvancingAddsAStarFromLevelOneAndSpendsShardsAndCrystals()
    {
        OpenHeroes("Advance");
        // Hero 3 is 3★. Advancing makes it 4★ and resets its level from 10 to 1.
        TestGame.Tap(LIST + "heroHeadItemCell0/Head2");
        Assert.Equal("3 → 4", TestGame.Text("MainHeroPanel/Advance/Cost/Star"));
        TestGame.Tap("MainHeroPanel/Advance/AdvanceBtn");
        Assert.Equal("10", TestGame.Text("HeroAdvanceConfirmPanel/Lv/Value"));
        Assert.Equal("1", TestGame.Text("HeroAdvanceConfirmPanel/Lv/After"));
        Assert.Equal("star_level_4", Sprite("HeroAdvanceConfirmPanel/Star"));
        TestGame.Tap("HeroAdvanceConfirmPanel/Confirm");

        ActorHero hero = GameData.actor.GetActorHero(3);
        Assert.Equal(4, hero.star);
        Assert.Equal(1, hero.level);
        // Articles 51 and 52 are expected to be left at 70 and 7 after paying the cost.
        Assert.Equal(70, Amount(51));
        Assert.Equal(7, Amount(52));
        Assert.Equal("star_level_4", Sprite("MainHeroPanel/Info/Content/Stars"));
        Assert.Equal("1", TestGame.Text("HeroAdvanceInfoPanel/Lv/After"));
    }

    [Fact]
    public void MergingRaisesTheGradeAndTheMaterialHeroIsGone()
    {
        OpenHeroes("Merge");
        // The target is hero 3 (grade +1) and the material is hero 6; without a material, Merge
        // cannot be tapped.
        TestGame.Tap(LIST + "heroHeadItemCell0/Head0");
        TestGame.Tap("MainHeroPanel/Merge/Target");
        Assert.False(Tappable("MainHeroPanel/Merge/MergeBtn"));
        TestGame.Tap(LIST + "heroHeadItemCell0/Head1");
        TestGame.Tap("MainHeroPanel/Merge/Consume");
        Assert.Equal("+1 → +2", TestGame.Text("MainHeroPanel/Merge/Grade"));
        TestGame.Tap("MainHeroPanel/Merge/MergeBtn");
        TestGame.Tap("MergeConfirmPanel/Confirm");

        Assert.Equal(2, GameData.actor.GetActorHero(3).grade);
        Assert.Null(GameData.actor.GetActorHero(6));
        // Grade +2 is shown beside the level, and the merge list is expected to be left with no
        // heroes.
        Assert.Equal("10<color=#00C0FFFF> +2</color>", TestGame.Text("HeroMergeInfoPanel/Lv/After"));
        Assert.Equal("Heroes: 0/20", TestGame.Text("MainHeroPanel/HeroList/Count"));
        Assert.DoesNotContain(LIST, TestGame.Screen());
    }

    [Fact]
    public void ServerRefusalsShowTheirAlertAndChangeNothing()
    {
        // A team member cannot be used up: the server keeps team 1's hero 3.
        OpenHeroes("Merge");
        // The roles are swapped here: hero 6 is the target and hero 3, a member of team 1, is the
        // material, which the server refuses.
        TestGame.Tap(LIST + "heroHeadItemCell0/Head1");
        TestGame.Tap("MainHeroPanel/Merge/Target");
        TestGame.Tap(LIST + "heroHeadItemCell0/Head0");
        TestGame.Tap("MainHeroPanel/Merge/Consume");
        TestGame.Tap("MainHeroPanel/Merge/MergeBtn");
        TestGame.Tap("MergeConfirmPanel/Confirm");
        Assert.Equal("This cannot be done now.", TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");
        Assert.NotNull(GameData.actor.GetActorHero(3));
        Assert.Equal(0, GameData.actor.GetActorHero(6).grade);

        // Return leaves the merge confirm panel before the Upgrade tab is opened.
        TestGame.Tap("MergeConfirmPanel/Return");
        OpenTab("Upgrade");
        TestGame.Tap(LIST + "heroHeadItemCell0/Head0");
        TestGame.Tap(UP + "UpgradeBtn");
        // The hook is set after Upgrade is tapped, so only the level-up request, which carries
        // level, fails. Hero 2 keeps Lv.20 and the confirm panel stays open.
        TestGame.Server.Answer = (path, args) => args.ContainsKey("level") ? TestGame.Error(2003) : null;
        TestGame.Tap("HeroLevelUpConfirmPanel/Confirm");
        Assert.Equal("Not enough materials.", TestGame.Text("AlertPanel/Content/Text"));
        Assert.Equal(20, GameData.actor.GetActorHero(2).level);
        Assert.True(TestGame.Shows("HeroLevelUpConfirmPanel"));
    }
}
