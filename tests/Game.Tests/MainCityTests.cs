/*
 * Drives the main city and its top bar against the seeded actor: red points, the stamina tip, the
 * bag, features not yet open, and every branch of buying stamina. The buy button picks its branch
 * from the actor's state, which the tests set directly on GameData.actor before tapping. Full
 * stamina only alerts, and a held article 32 is offered first. Without it, 50 of currency 21 are
 * offered. With less than 50, the shop is offered instead.
 */
using System.Collections.Generic;
using Xunit;

// J3 main city, J21 features not open yet, J22 buy stamina (and its four branches), J27 bag.
public class MainCityTests
{
    const string BAG = "ArticlePanel/Grid/Content/";

    [Fact]
    public void TheMainCityShowsItsRedPointsAndItsBagButtonLeadsToTheBagAndBack()
    {
        TestGame.Login();
        Assert.True(TestGame.Shows("MainCityPanel/Mail/redPointImage"));
        Assert.True(TestGame.Shows("MainCityPanel/Story/redPointImage"));
        Assert.Equal("Items", TestGame.Text("MainCityPanel/Article/Label"));
        TestGame.Tap("MainTopPanel/Stamina");
        // Seeded stamina is 60 of 99, and the tip shows the time left until the next point.
        Assert.Equal("60/99", TestGame.Text("TipsStaminaPanel/Amount"));
        Assert.StartsWith("+1 stamina in 0", TestGame.Text("TipsStaminaPanel/Recover"));

        // Opening the bag closes the stamina tip first.
        TestGame.Tap("MainCityPanel/Article");
        Assert.False(TestGame.Shows("TipsStaminaPanel"));
        Assert.Equal("Items", TestGame.Text("ArticlePanel/Title"));
        TestGame.Tap("ArticlePanel/Close");

        Assert.False(TestGame.Shows("ArticlePanel"));
        TestGame.Tap("MainCityPanel/Activity");
        Assert.True(TestGame.Shows("ActivityPanel/Page"));
    }

    [Fact]
    public void TheGuildButtonAndTheEvolutionTabOnlySayComingSoon()
    {
        TestGame.Login();
        TestGame.Tap("MainButtonPanel/Guild");
        Assert.Equal("This feature is coming soon.", TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");

        TestGame.Tap("MainButtonPanel/Hero");
        TestGame.Tap("MainHeroPanel/Tabs/Evolution");
        TestGame.Tap("MainHeroPanel/Evolution/EvolveBtn");
        Assert.Equal("This feature is coming soon.", TestGame.Text("AlertPanel/Content/Text"));
    }

    [Fact]
    public void BuyingStaminaWithCrystalsFillsItAndTakesTheCostFromTheCrystals()
    {
        TestGame.Login();
        // With 120 held, the refill spends 50, so the data and the top bar must both show 70.
        GameData.actor.articles.Remove(32);   // no stamina potion: crystals pay
        TestGame.Tap("MainTopPanel/Stamina/Buy");
        Assert.Equal("You have no Stamina Potion. Use Crystal to restore stamina to 99?", TestGame.Text("BuyStaminaConsumePanel/Content"));
        TestGame.Tap("BuyStaminaConsumePanel/Use");

        Assert.Equal("Stamina restored.", TestGame.Text("AlertPanel/Content/Text"));
        Assert.Equal(99, GameData.actor.stamina.value);
        Assert.Equal(70, GameData.actor.GetMoney(21));
        Assert.Equal("99/99", TestGame.Text("MainTopPanel/Stamina/Text"));
        Assert.Equal("70", TestGame.Text("MainTopPanel/Crystal/Text"));
    }

    [Fact]
    public void ARefillFromTheTopBarAfterOneLeftAtASiteStartsNoCombat()
    {
        TestGame.Login();
        TestGame.Tap("MainCityPanel/Story");
        TestGame.Tap("WorldmapPanel/Scroll/Content/Map1/Buttons/Chapter1");
        TestGame.Tap("StoryNewPanel/Scroll/Content/Item[2]");
        GameData.actor.stamina.value = 3;
        // With only 3 stamina, Attack offers a refill; Return declines it and leaves the site
        // screen open.
        TestGame.Tap("SiteDetailPanel/Attack");
        TestGame.Tap("BuyStaminaConsumePanel/Return");

        // Commands sent from here on are recorded, and refilling through the HeadPanel bar must
        // not start the earlier site's combat.
        List<string> commands = TestGame.RecordCommands();
        TestGame.Tap("HeadPanel/Stamina/Buy");
        TestGame.Tap("BuyStaminaConsumePanel/Use");
        TestGame.Tap("AlertPanel/Buttons/Blue");
        Assert.DoesNotContain("startSiteCombat", commands);
        Assert.Equal(99, GameData.actor.stamina.value);
    }

    [Fact]
    public void StaminaComesBackWhenItsTimeIsDueAndTheTopBarFollows()
    {
        TestGame.Login();
        // This makes the next point due now, so the top bar must reach 61 within 3 s of frames.
        GameData.actor.stamina.absoluteTime = TimeUtil.ServerMilliseconds;
        Assert.True(TestGame.RunUntil(() => TestGame.Text("MainTopPanel/Stamina/Text") == "61/99", 3f), TestGame.Screen());
        // The next point is due one recovery interval (300 s) later.
        Assert.InRange(GameData.actor.stamina.absoluteTime - TimeUtil.ServerMilliseconds, 296000, 300000);
    }

    [Fact]
    public void TheStaminaButtonAlertsWhenFullPrefersThePotionThenCrystalsAndElseOffersTheShop()
    {
        TestGame.Login();
        Actor actor = GameData.actor;
        // Full stamina only raises the alert.
        actor.stamina.value = 99;
        TestGame.Tap("MainTopPanel/Stamina/Buy");
        Assert.Equal("Your stamina is already full.", TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");

        actor.stamina.value = 10;
        // Holding 3 potions, the dialog offers one of them and shows the count falling to 2.
        TestGame.Tap("MainTopPanel/Stamina/Buy");
        Assert.Equal("Use Stamina Potion to restore stamina to 99?", TestGame.Text("BuyStaminaConsumePanel/Content"));
        Assert.Equal("<color=#FFFFFFFF>3</color><color=#FFC51DFF> → 2</color>", TestGame.Text("BuyStaminaConsumePanel/Amount"));
        TestGame.Tap("BuyStaminaConsumePanel/Return");

        actor.articles.Remove(32);
        // With no potion, the dialog offers 50 of the 120 held, leaving 70.
        TestGame.Tap("MainTopPanel/Stamina/Buy");
        Assert.Equal("<color=#FFFFFFFF>120</color><color=#FFC51DFF> → 70</color>", TestGame.Text("BuyStaminaConsumePanel/Amount"));
        TestGame.Tap("BuyStaminaConsumePanel/Return");

        // 49 is one short of 50, so no dialog opens: the alert offers the shop and stamina stays
        // at 10.
        actor.money[21].amount = 49;
        TestGame.Tap("MainTopPanel/Stamina/Buy");
        Assert.False(TestGame.Shows("BuyStaminaConsumePanel"));
        Assert.Equal("Not enough Crystal.\nGo to the shop?", TestGame.Text("AlertPanel/Content/Text"));
        Assert.Equal("Go to Shop", TestGame.Text("AlertPanel/Buttons/Blue/Label"));
        Assert.Equal(10, actor.stamina.value);
    }

    [Fact]
    public void TheBagListsTheActorsArticlesAndShowsAPotionLessAfterUsingOne()
    {
        TestGame.Login();
        // Counts the articles with a positive amount; the grid must hold exactly that many cells,
        // Item[0] to Item[owned - 1].
        int owned = 0;
        foreach (ActorArticle a in GameData.actor.articles.Values)
        {
            owned += a.amount > 0 ? 1 : 0;
        }
        TestGame.Tap("MainCityPanel/Article");
        Assert.True(TestGame.Shows(BAG + "Item[" + (owned - 1) + "]"));
        Assert.False(TestGame.Shows(BAG + "Item[" + owned + "]"));
        // Item[1] is article 32 with 3 held. The name panel shows Item[0]'s entry until another
        // cell is tapped.
        Assert.Contains(BAG + "Item[1]/Icon  <icon_article_32>", TestGame.Screen());
        Assert.Equal("3", TestGame.Text(BAG + "Item[1]/Amount"));
        Assert.Equal("Feather", TestGame.Text("ArticlePanel/Name"));
        TestGame.Tap(BAG + "Item[1]");
        Assert.Equal("Stamina Potion", TestGame.Text("ArticlePanel/Name"));
        Assert.Equal("Restores stamina to full.", TestGame.Text("ArticlePanel/Description"));
        TestGame.Tap("ArticlePanel/Close");

        // Using a potion from the top bar must lower the bag's count to 2 once the bag is
        // reopened.
        TestGame.Tap("MainTopPanel/Stamina/Buy");
        TestGame.Tap("BuyStaminaConsumePanel/Use");
        TestGame.Tap("AlertPanel/Buttons/Blue");
        TestGame.Tap("MainCityPanel/Article");

        Assert.Equal("2", TestGame.Text(BAG + "Item[1]/Amount"));
        Assert.Equal(2, GameData.actor.GetActorArticle(32).amount);
        Assert.Equal(99, GameData.actor.stamina.value);
    }
}
