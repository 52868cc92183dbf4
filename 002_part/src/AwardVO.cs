/// <summary>
/// A reward as the award widgets show it. awardType is GameConstant.ACQUISITION_TARGET_TYPE_*
/// (1 article, 2 actor attribute, 3 hero, 4 currency); for a hero, id is the hero and amount its star.
/// </summary>
public class AwardVO
{
    public int id { get; set; }
    public int awardType { get; set; }
    public string name { get; set; }
    public string icon { get; set; }
    public long amount { get; set; }
    public string description { get; set; }

    public AwardVO()
    {
    }

    public static AwardVO Initialize(Acquisition acquisition)
    {
        return new AwardVO().Transform(acquisition.targetType, acquisition.targetId, acquisition.amount);
    }

    public static AwardVO Initialize(Reward reward)
    {
        return new AwardVO().Transform(reward.targetType, reward.targetId, reward.amount);
    }

    /// <summary>
    /// Fills the award from the config row of its type; returns this.
    /// </summary>
    protected AwardVO Transform(int targetType, int targetId, long count)
    {
        id = targetId;
        awardType = targetType;
        amount = count;
        switch (targetType)
        {
            case GameConstant.ACQUISITION_TARGET_TYPE_ARTICLE:
                Article article = DataHelper.GetArticle(targetId);
                SetRow(article.name, article.resource, article.description);
                break;
            case GameConstant.ACQUISITION_TARGET_TYPE_ACTOR_ATTRIBUTE:
                RoleAttribute attribute = DataHelper.GetRoleAttribute(targetId);
                SetRow(attribute.name, attribute.resource, attribute.description);
                break;
            case GameConstant.ACQUISITION_TARGET_TYPE_HERO:
                Hero hero = DataHelper.GetHero(targetId);
                SetRow(hero.name, hero.resource, hero.description);
                break;
            case GameConstant.ACQUISITION_TARGET_TYPE_CURRENCY:
                Currency currency = DataHelper.GetCurrency(targetId);
                SetRow(currency.name, currency.resource, currency.description);
                break;
        }
        return this;
    }

    private void SetRow(string rowName, Resource resource, string rowDescription)
    {
        name = rowName;
        icon = resource.icon1;
        description = rowDescription;
    }
}
