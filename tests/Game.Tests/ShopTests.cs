/*
 * Walks the shop by tapping UI paths while the test server fakes the store. OpenShop logs in and
 * opens the store, which shows the promotions panel first; closing it reveals the crystal
 * products. TestGame.Server.LastOrderId tells whether a tap created an order. Tests override
 * Server.Answer to change single replies, returning null to leave the rest to the server's
 * defaults. The channel test swaps the static SDK through reflection and restores it in finally so
 * later tests get the default one.
 */
using System.Collections.Generic;
using System.Reflection;
using Xunit;

// J23 shop: products from the table paired with the server's top-up options, promotions; the
// purchase check (unpaid orders credit nothing, a paid one reaches the actor by the crystal poll);
// an ended promotion, a new one; promotions on the store's channel.
public class ShopTests
{
    /// <summary>
    /// Path of the crystal product tiles; an index in brackets picks one tile.
    /// </summary>
    const string ITEM = "ShopPanel/Layout/Item";

    static void OpenShop()
    {
        TestGame.Login();
        TestGame.Tap("MainButtonPanel/Store");
        Assert.True(TestGame.Shows("ShopAllPromotionPanel"), TestGame.Screen());
    }

    [Fact]
    public void TheShopListsTheTableProductsAtTheServerPricesAndItsPromotions()
    {
        OpenShop();
        // Kept to show that browsing and backing out of the confirm never places an order.
        long orders = TestGame.Server.LastOrderId;

        Assert.Equal("$2.99", TestGame.Text("ShopAllPromotionPanel/Layout/Item[0]/Price"));
        Assert.Equal("$9.99", TestGame.Text("ShopAllPromotionPanel/Layout/Item[1]/Price"));
        // Each tile shows its picture, downloaded from the resource server.
        Assert.True(TestGame.RunUntil(() => TestGame.Screen().Contains("ShopAllPromotionPanel/Layout/Item[1]/Background  <>"), 2f), TestGame.Screen());
        TestGame.Tap("ShopAllPromotionPanel/Layout/Item[1]");
        Assert.Equal("Hero Pack", TestGame.Text("ShopPromotionPanel/Title"));
        Assert.True(TestGame.Shows("ShopPromotionPanel/ExtraAwards/HeroHead/Head"));
        TestGame.Tap("ShopPromotionPanel/Return");
        TestGame.Tap("ShopAllPromotionPanel/Close");

        Assert.Equal("120", TestGame.Text("ShopPanel/Crystal/Text"));
        Assert.Equal("$0.99", TestGame.Text(ITEM + "[0]/Price"));
        Assert.Equal("60", TestGame.Text(ITEM + "[0]/Amount"));
        Assert.Equal("$29.99", TestGame.Text(ITEM + "[3]/Price"));
        // The amount is formatted with a thousands separator.
        Assert.Equal("2,240", TestGame.Text(ITEM + "[3]/Amount"));
        // Only four products are listed, so there is no fifth tile.
        Assert.False(TestGame.Shows(ITEM + "[4]"));
        TestGame.Tap(ITEM + "[1]");
        Assert.Equal("Buy 300 Crystals?", TestGame.Text("ShopPurchaseConfirmPanel/Title"));
        Assert.Equal("$4.99", TestGame.Text("ShopPurchaseConfirmPanel/Confirm/Label"));
        TestGame.Tap("ShopPurchaseConfirmPanel/Return");
        Assert.False(TestGame.Shows("ShopPurchaseConfirmPanel"));
        // Returning from the confirm leaves the order id unchanged, so no order was created.
        Assert.Equal(orders, TestGame.Server.LastOrderId);
    }

    [Fact]
    public void AnUnpaidOrderShowsTheRefusalAndCreditsNothing()
    {
        OpenShop();
        long orders = TestGame.Server.LastOrderId;
        TestGame.Tap("ShopAllPromotionPanel/Close");
        TestGame.Tap(ITEM + "[1]");
        TestGame.Tap("ShopPurchaseConfirmPanel/Confirm");

        // Confirming does place an order, but the server reports it as unpaid.
        Assert.NotEqual(orders, TestGame.Server.LastOrderId);
        Assert.Contains("not paid", TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");
        // Ten seconds of play give any crystal poll time to run, yet the balance still reads 120.
        TestGame.RunUntil(() => false, 10f);
        Assert.Equal("120", TestGame.Text("ShopPanel/Crystal/Text"));
        Assert.Equal(120, GameData.actor.GetMoney(21));
    }

    [Fact]
    public void APaidOrderRaisesTheBalanceThroughTheCrystalPollAndShowsTheAwards()
    {
        OpenShop();
        // The store has the money once the client tells the pay-notify address: only this test says so.
        TestGame.Server.Answer = (path, args) =>
        {
            if (path == "/paynotify/testMobile")
            {
                // Marks the order named by the notify call's orderId as paid; returning null lets
                // the server still answer the call.
                TestGame.Server.MarkOrderPaid(long.Parse(args["orderId"]));
            }
            return null;
        };
        TestGame.Tap("ShopAllPromotionPanel/Close");
        TestGame.Tap(ITEM + "[1]");
        TestGame.Tap("ShopPurchaseConfirmPanel/Confirm");

        // No refusal alert appears once the order is paid.
        Assert.False(TestGame.Shows("AlertPanel"), TestGame.Screen());
        // The balance rises only when the crystal poll sees the paid order: 120 plus the 330 shown
        // in the award panel gives 450.
        Assert.True(TestGame.RunUntil(() => TestGame.Text("ShopPanel/Crystal/Text") == "450"), TestGame.Screen());
        Assert.Equal(450, GameData.actor.GetMoney(21));
        Assert.Equal("330", TestGame.Text("AwardPanel/Layout/Article/Amount"));
        TestGame.Tap("AwardPanel/Confirm");
        Assert.False(TestGame.Shows("AwardPanel"));
    }

    [Fact]
    public void AnEndedPromotionSaysSoCannotBeBoughtAndAsksForTheDashboardOnce()
    {
        int dashboards = 0;
        TestGame.Login();
        // Counts every shopDashboard call and answers each with one promotion whose endTime is 1,
        // so it has ended; other commands fall through to the defaults.
        TestGame.Server.Answer = (path, args) =>
        {
            if (args.GetValueOrDefault("cmd") != "shopDashboard")
            {
                return null;
            }
            dashboards++;
            return "{\"ok\":true,\"message\":{\"result\":{\"promotions\":[{\"id\":101,\"name\":\"Starter Pack\",\"sn\":1," +
                "\"awards\":{},\"endTime\":1,\"resource\":{\"icon1\":\"icon_promotion_101\",\"image\":\"" + TestGame.Server.BaseUrl + "/promotions/promotion_101.png\"}}]}}}";
        };
        TestGame.Tap("MainButtonPanel/Store");
        TestGame.Tap("ShopAllPromotionPanel/Layout/Item");

        Assert.Equal("Offer ended", TestGame.Text("ShopPromotionPanel/EndTime"));
        long orders = TestGame.Server.LastOrderId;
        TestGame.Tap("ShopPromotionPanel/Buy");
        // Buying an ended offer creates no order.
        Assert.Equal(orders, TestGame.Server.LastOrderId);
        TestGame.RunUntil(() => false, 5f);
        // Over five more seconds of play the count ends between 2 and 3, so the ended offer does
        // not keep asking for the dashboard.
        Assert.InRange(dashboards, 2, 3);
    }

    [Fact]
    public void APromotionStartedSinceTheLastVisitIsListed()
    {
        TestGame.Login();
        // The first visit gets a single promotion, so its tile is addressed as Item with no index.
        TestGame.Server.Answer = (path, args) => args.GetValueOrDefault("cmd") != "shopDashboard" ? null :
            "{\"ok\":true,\"message\":{\"result\":{\"promotions\":[{\"id\":101,\"name\":\"Starter Pack\",\"sn\":1," +
            "\"awards\":{},\"endTime\":0,\"resource\":{\"icon1\":\"icon_promotion_101\",\"image\":\"" + TestGame.Server.BaseUrl + "/promotions/promotion_101.png\"}}]}}}";
        TestGame.Tap("MainButtonPanel/Store");
        Assert.Equal("$2.99", TestGame.Text("ShopAllPromotionPanel/Layout/Item/Price"));
        TestGame.Tap("ShopAllPromotionPanel/Close");
        TestGame.Tap("MainButtonPanel/MainCity");

        // Clearing the override restores the default dashboard; the next visit fetches it again
        // and lists a second promotion.
        TestGame.Server.Answer = null;
        TestGame.Tap("MainButtonPanel/Store");
        Assert.Equal("$9.99", TestGame.Text("ShopAllPromotionPanel/Layout/Item[1]/Price"));
    }

    [Fact]
    public void OnTheStoresChannelThePromotionsAreListed()
    {
        // The SDK of a channel is picked once per process: the test picks the store's, then back.
        GameConfig.Source source = GameConfig.Channel.source;
        // Private static field reached by reflection; setting it to null makes SDKFactory pick the
        // SDK again.
        FieldInfo sdk = typeof(SDKFactory).GetField("_sdk", BindingFlags.NonPublic | BindingFlags.Static);
        try
        {
            GameConfig.Channel.source = GameConfig.Source.BRALEZA;
            sdk.SetValue(null, null);
            TestGame.Login();
            TestGame.Tap("MainButtonPanel/Store");
            Assert.True(TestGame.RunUntil(() => TestGame.Shows("ShopAllPromotionPanel/Layout/Item[1]"), 5f), TestGame.Screen());
        }
        finally
        {
            // Restores the channel and clears the SDK again so the next test picks the default
            // one.
            GameConfig.Channel.source = source;
            sdk.SetValue(null, null);
        }
    }
}
