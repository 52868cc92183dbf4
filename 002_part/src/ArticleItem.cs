/*
 * A UI cell for an item or award. InitComponent binds its count text, icon and highlight object
 * from the UIComponents slots, and one of two refresh overloads then fills them from an award or
 * an article record.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArticleItem : CustomComponent
{
    public UIText amountText;
    public Image articleImage;
    public string articleName;
    public string description;

    private GameObject _clickObj;
    private bool _isClick;

    /// <summary>
    /// The setter shows or hides the highlight object, so Initialize must have run first; before
    /// that _clickObj is null.
    /// </summary>
    public bool isClick
    {
        get
        {
            return _isClick;
        }
        set 
        {
            _clickObj.SetActive(value);
            _isClick = value;
        }
    }

    protected override void InitComponent()
    {
        amountText = uiComponents.texts[0] as UIText;
        articleImage = uiComponents.images[0];
        _clickObj = uiComponents.objs[0];
    }

    public void RefreshArticleItem(AwardVO vo)
    {
        amountText.text = vo.amount.ToString();
        UIUtils.SetSprite(articleImage, vo.icon);
    }

    public void RefreshArticleItem(ArticleVO vo)
    {
        // Counts at or above 999999 are capped for display, so 1500000 is shown as 999999.
        if (vo.amount >= 999999)
        {
            amountText.text = "999999";
        }
        else
        {
            amountText.text = vo.amount.ToString();
        }

        // The icon stays hidden until the load callback turns it back on, so the previous sprite
        // does not show in the meantime.
        articleImage.gameObject.SetActive(false);
        UIUtils.SetOnceSprite(articleImage, vo.icon, () =>
        {
            articleImage.gameObject.SetActive(true);
        });

        articleName = vo.name;
        description = vo.description;
    }
}
