using System;
using System.Collections.Generic;

/// <summary>
/// Shop data: crystal products, promotions of the shop dashboard, crystal purchases and the
/// balance notices that follow them.
/// </summary>
public class ShopViewModel : ViewModel
{
    public ShopViewModel()
    {

    }

    public event Action<List<PromotionProduct>> GetPromotionCallback;
    public event Action BuySuccessed;
    public event Action MoneyChangeCallBack;
    public event Action<ActorChanges> SynActorChangeCallback;

    public override string[] InterestedNotifications()
    {
        return new string[] {
        "MONEY_CHANGED",
        "ACTOR_BUY_CRYSTAL_SUCCESS",
        "ACTOR_SHOP_DASHBOARD_CHANGED"
        };
    }

    public override void HandleNotification(Notice notice)
    {
        base.HandleNotification(notice);

        switch (notice.Name)
        {
            case "MONEY_CHANGED":
                if (MoneyChangeCallBack != null)
                    MoneyChangeCallBack();
                break;
            case "ACTOR_BUY_CRYSTAL_SUCCESS":
                if (SynActorChangeCallback != null)
                    SynActorChangeCallback((ActorChanges)notice.Body);
                break;
            case "ACTOR_SHOP_DASHBOARD_CHANGED":
                // A promotion ran out: the dashboard is fetched again so the list drops it.
                GetShopDashboard();
                break;
        }
    }

    /// <summary>
    /// Fetches the shop dashboard, pairs its promotions with the store products and raises
    /// GetPromotionCallback with them (possibly an empty list).
    /// </summary>
    public void GetShopDashboard()
    {
        HUDView.Show();
        GameService.ShopDashboard((response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<ActorShopDashboard> result = response.message as Result<ActorShopDashboard>;
                Payment.LoadPromotionProducts(result.result.promotions, (products) =>
                {
                    if (GetPromotionCallback != null)
                        GetPromotionCallback(FlattenProducts(products));
                });
            }
        });
    }

    public void LoadProducts(Action<List<Product>> callback)
    {
        Payment.LoadProducts((products) =>
        {
            callback(FlattenProducts(products));
        });
    }

    public void ReloadProducts(Action<List<Product>> callback)
    {
        Payment.ReLoadProducts((products) =>
        {
            callback(FlattenProducts(products));
        });
    }

    /// <summary>
    /// One list in display order (by sn) out of the per-iap product lists.
    /// </summary>
    private static List<T> FlattenProducts<T>(Dictionary<int, List<T>> products) where T : Product
    {
        List<T> flattened = new List<T>();
        foreach (var item in products)
        {
            flattened.AddRange(item.Value);
        }
        flattened.Sort((a, b) => a.sn.CompareTo(b.sn));
        return flattened;
    }

    public long GetCrystal()
    {
        return GameData.actor.GetMoney(GameConstant.CURRENCY_TYPE_CRYSTAL);
    }

    /// <summary>
    /// Buys a crystal product or a promotion; the new balance arrives later through MONEY_CHANGED
    /// or ACTOR_BUY_CRYSTAL_SUCCESS.
    /// </summary>
    public void BuyCrystal(Product product)
    {
        GameUtil.BuyCrystal(product, (ok) =>
        {
            if (ok && BuySuccessed != null)
                BuySuccessed();
        });
    }
}
