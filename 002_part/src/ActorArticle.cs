/// <summary>
/// An owned article and how many (Actor.articles, dismissHero answer).
/// </summary>
public class ActorArticle
{
    public int articleId { get; set; }
    public int amount { get; set; }

    public ActorArticle()
    {
    }

    public Article article
    {
        get { return DataHelper.GetArticle(articleId); }
    }
}
