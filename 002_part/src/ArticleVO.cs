/// <summary>
/// An article with the amount the actor owns (ArticleItem, the revive prompt).
/// </summary>
public class ArticleVO
{
    public int id { get; set; }
    public string name { get; set; }
    public string icon { get; set; }
    public int amount { get; set; }
    public string description { get; set; }

    public ArticleVO()
    {
    }

    /// <summary>
    /// Joins the Article row with the actor's ActorArticle, and an article the actor does not own
    /// gives amount 0. The id must exist in the article table, because its name, icon and
    /// description are read without a null check.
    /// </summary>
    public static ArticleVO TransformArticle(int articleId)
    {
        Article article = DataHelper.GetArticle(articleId);
        ActorArticle owned = GameData.actor.GetActorArticle(articleId);
        ArticleVO vo = new ArticleVO();
        vo.id = articleId;
        vo.name = article.name;
        vo.icon = article.resource.icon1;
        vo.amount = owned == null ? 0 : owned.amount;
        vo.description = article.description;
        return vo;
    }
}
