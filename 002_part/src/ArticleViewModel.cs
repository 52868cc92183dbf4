using System.Collections.Generic;

/// <summary>
/// Bag data: the articles the actor owns.
/// </summary>
public class ArticleViewModel : ViewModel
{
    public ArticleViewModel()
    {

    }

    /// <summary>
    /// Every owned article with an amount above 0, by article id.
    /// </summary>
    public List<ArticleVO> GetArticleVOs()
    {
        List<int> ids = new List<int>();
        foreach (ActorArticle article in GameData.actor.articles.Values)
        {
            if (article.amount > 0)
                ids.Add(article.articleId);
        }
        ids.Sort();
        return ids.ConvertAll(ArticleVO.TransformArticle);
    }
}
