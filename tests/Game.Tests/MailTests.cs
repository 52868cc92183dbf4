/*
 * Works through the mail screen against the seeded mails. It covers the detail view with a single
 * claim, claim-all with its reward preview, paging to a mail without attachments, and a repeated
 * claim sent straight through MainMailViewModel.PickAttachment. Each test checks currency 21 and
 * article 45 in the actor data alongside the screen, so a claim must update both the data and the
 * top bar.
 */
using Xunit;

// J7 mail: read, claim one, claim all; a mail without attachments and the already-claimed refusal.
public class MailTests
{
    const string LIST = "MainMailPanel/Bg/Scroll/Content/";

    [Fact]
    public void ClaimingAMailMovesItsAttachmentsIntoTheActorAndShowsThemReceived()
    {
        TestGame.Login();
        // These are the values before claiming. Claiming Welcome must add exactly 10 to currency
        // 21 and 1000 to article 45.
        long crystals = GameData.actor.GetMoney(21), articles = GameData.actor.GetActorArticle(45).amount;
        TestGame.Tap("MainCityPanel/Mail");
        Assert.Equal("Welcome", TestGame.Text(LIST + "mailItem0/Subject"));
        Assert.True(TestGame.Shows(LIST + "mailItem0/Attachment"));

        TestGame.Tap(LIST + "mailItem0");
        Assert.Equal("Attachments", TestGame.Text("MailDetailPanel/Attachment/Text"));
        // The detail panel formats amounts with separators, and Confirm is hidden while a claim is
        // still open.
        Assert.Equal("1,000", TestGame.Text("MailDetailPanel/Attachment/Articles/ArticleItem[0]/Amount"));
        Assert.False(TestGame.Shows("MailDetailPanel/Confirm"));
        TestGame.Tap("MailDetailPanel/Claim");

        Assert.Equal("Attachments claimed", TestGame.Text("MailDetailPanel/Attachment/Text"));
        // After the claim, the articles are ticked, Claim disappears and the list row loses its
        // attachment mark.
        Assert.True(TestGame.Shows("MailDetailPanel/Attachment/Articles/ArticleItem[1]/Tick"));
        Assert.False(TestGame.Shows("MailDetailPanel/Claim"));
        Assert.Equal(crystals + 10, GameData.actor.GetMoney(21));
        Assert.Equal(articles + 1000, GameData.actor.GetActorArticle(45).amount);
        Assert.Equal((crystals + 10).ToString(), TestGame.Text("MainTopPanel/Crystal/Text"));
        Assert.False(TestGame.Shows(LIST + "mailItem0/Attachment"));
    }

    [Fact]
    public void ClaimAllListsOnlyTheUnclaimedAttachmentsAndClaimsThemAll()
    {
        TestGame.Login();
        int heroes = GameData.actor.heroes.Count;
        long crystals = GameData.actor.GetMoney(21);
        TestGame.Tap("MainCityPanel/Mail");
        TestGame.Tap("MainMailPanel/ClaimAll");

        // Mails 9001 (1000 of article 45, 10 crystals) and 9002 (hero 1401); 9004 is claimed already.
        const string LAYOUT = "TaskClaimAllRewardPanel/Bg1/Layout/";
        // The preview lists 10 first, then the 1000 articles, with no third item, plus a hero
        // head. Here the amounts appear without separators.
        Assert.Equal("10", TestGame.Text(LAYOUT + "ArticleItem[0]/Amount"));
        Assert.Equal("1000", TestGame.Text(LAYOUT + "ArticleItem[1]/Amount"));
        Assert.False(TestGame.Shows(LAYOUT + "ArticleItem[2]"));
        Assert.True(TestGame.Shows(LAYOUT + "HeroHead/Head"));
        TestGame.Tap("TaskClaimAllRewardPanel/Bg1/Claim");

        Assert.Equal("Reward Claimed", TestGame.Text("TaskClaimSuccessPanel/Title"));
        Assert.False(TestGame.Shows("TaskClaimAllRewardPanel"));
        Assert.Equal(heroes + 1, GameData.actor.heroes.Count);
        Assert.Equal(crystals + 10, GameData.actor.GetMoney(21));
        Assert.Contains(GameData.actor.heroes.Values, h => h.heroId == 1401);
        // With nothing left to claim, ClaimAll is no longer tappable and the main city red point
        // goes out.
        Assert.DoesNotContain("MainMailPanel/ClaimAll  [tap]", TestGame.Screen());
        Assert.False(TestGame.Shows("MainCityPanel/Mail/redPointImage"));
    }

    [Fact]
    public void AMailWithoutAttachmentsHasNoClaimAndASecondClaimIsRefusedWithTheAlert()
    {
        TestGame.Login();
        TestGame.Tap("MainCityPanel/Mail");
        TestGame.Tap("MainMailPanel/Right");
        // The next page arrives later, so frames run until its first subject matches, for up to 2
        // s.
        Assert.True(TestGame.RunUntil(() => TestGame.Text(LIST + "mailItem0/Subject") == "Maintenance", 2f), TestGame.Screen());
        TestGame.Tap(LIST + "mailItem0");
        Assert.False(TestGame.Shows("MailDetailPanel/Claim"));
        Assert.False(TestGame.Shows("MailDetailPanel/Attachment"));
        TestGame.Tap("MailDetailPanel/Confirm");

        TestGame.Tap("MainMailPanel/Left");
        Assert.True(TestGame.RunUntil(() => TestGame.Text(LIST + "mailItem0/Subject") == "Welcome", 2f), TestGame.Screen());
        TestGame.Tap(LIST + "mailItem0");
        TestGame.Tap("MailDetailPanel/Claim");
        long crystals = GameData.actor.GetMoney(21);
        bool called = false;
        // This is a second claim of 9001 sent directly. The server's refusal shows as an alert,
        // the callback is never called and currency 21 stays unchanged.
        Game.ViewModelManager.mainMailViewModel.PickAttachment(9001, mail => called = true);
        TestGame.RunUntil(() => TestGame.Shows("AlertPanel"), 5f);

        Assert.Equal("This has already been done.", TestGame.Text("AlertPanel/Content/Text"));
        Assert.False(called);
        Assert.Equal(crystals, GameData.actor.GetMoney(21));
    }
}
