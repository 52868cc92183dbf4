/*
 * Drives the hero skill panel through the UI and checks both what it shows and the skill statuses
 * kept in GameData.actor. OpenSkills long-presses a hero in the list to reach its detail screen
 * and opens the skill list, whose SkillDetailItem rows are addressed by index. As the assertions
 * read them, status 1 is not learned, 2 learned and 3 equipped.
 */
using System.Linq;
using Xunit;

// J20 hero detail: learn and equip skills. Seeded heroes used: 1 (1101 5★, SP 500: Sword and
// Sword+ learned, Sword++ equipped) and 5 (1901 4★, SP 60: Tome+ and Shadow Strike equipped;
// Shove and HP Up, 50 SP each, may be learned).
public class HeroDetailTests
{
    const string LIST = "MainHeroPanel/HeroList/Scroll/Content/heroHeadItemCell0/";
    const string SKILLS = "HeroDetailPanel/Container/SkillPanel/";
    const string ITEM = SKILLS + "Scroll/Content/SkillDetailItem";
    const string SLOT = "HeroDetailPanel/Container/Detail/SkillSlots/SkillItem";

    /// <summary>Long-presses the hero in the list (mode 2, may learn) and opens its skills panel.</summary>
    static void OpenSkills(string head)
    {
        TestGame.Login();
        TestGame.Tap("MainButtonPanel/Hero");
        TestGame.Press(LIST + head, 1f);
        TestGame.Tap("HeroDetailPanel/Container/Detail/SkillBtn");
    }

    /// <summary>
    /// Reads one skill's status for one hero straight from the actor data, independent of the
    /// screen.
    /// </summary>
    static int Status(long hero, int skill)
    {
        return GameData.actor.GetActorHero(hero).skills[skill].status;
    }

    [Fact]
    public void LearningAndEquippingChangeTheHerosSkills()
    {
        // Head2 is hero 5. Shove costs 50, so the learn panel previews 60 → 10. After learning and
        // equipping it, item 7 (HP Up, also 50) loses its Learn button, since 10 SP cannot pay for
        // it.
        OpenSkills("Head2");
        Assert.Equal("SP 60", TestGame.Text(SKILLS + "SP"));
        TestGame.Tap(ITEM + "[5]/Learn");
        Assert.Equal("Shove", TestGame.Text("HeroLearnSkillPanel/Name"));
        Assert.Contains(">60<", TestGame.Text("HeroLearnSkillPanel/SP"));
        Assert.Contains("→10<", TestGame.Text("HeroLearnSkillPanel/SP"));
        TestGame.Tap("HeroLearnSkillPanel/Confirm");
        TestGame.Tap("HeroEquipSkillPanel/Equip");
        Assert.False(TestGame.Shows("HeroEquipSkillPanel"));
        Assert.Equal("SP 10", TestGame.Text(SKILLS + "SP"));
        Assert.True(TestGame.Shows(ITEM + "[5]/Equipped"));
        Assert.False(TestGame.Shows(ITEM + "[7]/Learn"));
        Assert.Equal(3, Status(5, 3020601));
        Assert.Equal(10, GameData.actor.GetActorHero(5).sp);

        // Swap the equipped weapon skill Tome+ for Tome.
        TestGame.Tap(ITEM + "[0]");
        // Confirming makes Tome equipped (3) and leaves Tome+ learned (2); the slot names are read
        // after Back.
        TestGame.Tap(SKILLS + "Confirm");
        Assert.Equal(3, Status(5, 1050301));
        Assert.Equal(2, Status(5, 1050302));
        TestGame.Tap(SKILLS + "Back");
        Assert.Equal("Tome", TestGame.Text(SLOT + "[0]/Name"));
        Assert.Equal("Shove", TestGame.Text(SLOT + "[2]/Name"));
    }

    [Fact]
    public void OnlyOneSkillOfATypeIsEquippedAndUntappingEmptiesItsSlot()
    {
        // Hero 1: tapping Sword and then Sword+ leaves only Sword+ equipped, since one skill of a
        // type may be equipped. Tapping the equipped item 7 unequips it, so slot 3 reads "--". The
        // expected statuses are 2, 3, 2 and 2, and leaving raises no alert.
        OpenSkills("Head0");
        Assert.Contains(SKILLS + "Confirm  <button_06>\n", TestGame.Screen());
        TestGame.Tap(ITEM + "[0]");
        TestGame.Tap(ITEM + "[1]");
        Assert.True(TestGame.Shows(ITEM + "[1]/Equipped"));
        Assert.False(TestGame.Shows(ITEM + "[0]/Equipped"));
        Assert.False(TestGame.Shows(ITEM + "[2]/Equipped"));
        TestGame.Tap(ITEM + "[7]");
        Assert.False(TestGame.Shows(ITEM + "[7]/Equipped"));
        TestGame.Tap(SKILLS + "Confirm");

        Assert.Equal(new[] { 2, 3, 2, 2 }, new[] { 1010101, 1010102, 1010103, 4010101 }.Select(id => Status(1, id)));
        TestGame.Tap(SKILLS + "Back");
        Assert.False(TestGame.Shows("AlertPanel"));
        Assert.Equal("Sword+", TestGame.Text(SLOT + "[0]/Name"));
        Assert.Equal("--", TestGame.Text(SLOT + "[3]/Name"));
    }

    [Fact]
    public void ALearnTheServerRefusesForWantOfSpShowsItsErrorAndChangesNothing()
    {
        OpenSkills("Head2");
        // The same player spends hero 5's SP elsewhere: the server has 10 left, this screen still shows 60.
        bool answered = false;
        // The test waits for this direct call's answer before driving the panel.
        GameService.LearnSkill(5, 3020601, false, response => answered = response.ok);
        Assert.True(TestGame.RunUntil(() => answered));
        TestGame.Tap(ITEM + "[7]/Learn");
        TestGame.Tap("HeroLearnSkillPanel/Confirm");
        TestGame.Tap("HeroEquipSkillPanel/Equip");

        // The refusal closes the equip panel. HP Up keeps status 1, the hero keeps 60 SP locally,
        // and its Learn button remains.
        Assert.Equal("Not enough SP.", TestGame.Text("AlertPanel/Content/Text"));
        Assert.False(TestGame.Shows("HeroEquipSkillPanel"));
        TestGame.Tap("AlertPanel/Buttons/Blue");
        Assert.Equal(1, Status(5, 4010101));
        Assert.Equal(60, GameData.actor.GetActorHero(5).sp);
        Assert.True(TestGame.Shows(ITEM + "[7]/Learn"));
    }
}
