using System.Collections.Generic;

/// <summary>
/// Typed settings from the config table. Costs are written "id:amount" (';' between several):
/// a currency for Money, an article for ObjectValue&lt;Article&gt;.
/// </summary>
public static class ConfigValue
{
    public static int GetMaxStamina()
    {
        return int.Parse(DataHelper.GetConfig("max_stamina"));
    }

    /// <summary>
    /// Milliseconds per recovered stamina point.
    /// </summary>
    public static long GetStaminaRecoverRate()
    {
        return long.Parse(DataHelper.GetConfig("stamina_recover_rate"));
    }

    public static int GetStaminaRecoverPoint()
    {
        return int.Parse(DataHelper.GetConfig("stamina_recover_point"));
    }

    /// <summary>
    /// Price of buying stamina with money.
    /// </summary>
    public static Money GetStaminaCost()
    {
        return GetMoneys("stamina_cost")[0];
    }

    /// <summary>
    /// The article (and how many) that refills stamina.
    /// </summary>
    public static ObjectValue<Article> GetExchangeStaminaCost()
    {
        return GetArticle("exchange_stamina_cost");
    }

    public static Money GetBuyArenaCost()
    {
        return GetMoneys("buy_arena_cost")[0];
    }

    public static ObjectValue<Article> GetExchangeArenaCost()
    {
        return GetArticle("exchange_arena_cost");
    }

    /// <summary>
    /// Price of one summon; the first entry is the one charged.
    /// </summary>
    public static List<Money> GetSummonCost()
    {
        return GetMoneys("summon_cost");
    }

    private static List<Money> GetMoneys(string key)
    {
        return DataHelper.ToIdValues(DataHelper.GetConfig(key)).ConvertAll(item => new Money(item.obj, item.value));
    }

    private static ObjectValue<Article> GetArticle(string key)
    {
        ObjectValue<int> item = DataHelper.ToIdValues(DataHelper.GetConfig(key))[0];
        return new ObjectValue<Article>(DataHelper.GetArticle(item.obj), item.value);
    }
}
