/*
 * Shows the actor's bag as a pooled grid of ArticleItem objects built from ArticleViewModel data,
 * with one item selected at a time. Init takes the UI parts and turns objs[0] into the first
 * pooled item. Each OnEnter fills the pool from the view model, cloning the first item when more
 * are needed and hiding the rest, then selects the first article. Taps go through OnClickArticle
 * to Select, which moves the highlight and fills the name and description texts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bag: every article the actor owns as an icon with its amount; a tap selects one and shows
/// its name and description.
/// uiComponents: texts[0] title, texts[1] selected name, texts[2] selected description,
/// texts[3] empty-bag text, buttons[0] close, scrollRects[0] article grid (items under its
/// content), objs[0] article template (ArticleItem).
/// </summary>
public class ArticleView : Dialog
{
    public const string UI_RES_NAME = "ArticlePanel";

    private UIText _titleText;
    private UIText _nameText;
    private UIText _descriptionText;
    private UIText _emptyText;
    private UIButton _closeButton;
    private ScrollRect _scrollRect;

    /// <summary>
    /// Item pool: index 0 is the template set up in Init, and the pool only grows, never shrinks.
    /// </summary>
    private readonly List<ArticleItem> _items = new List<ArticleItem>();
    private ArticleItem _selectedItem;
    private ArticleViewModel _viewModel;

    public override void Init()
    {
        base.Init();
        _viewModel = Game.ViewModelManager.articleViewModel;
        _titleText = uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("ARTICLE_VIEW_01");
        _nameText = uiComponents.texts[1] as UIText;
        _descriptionText = uiComponents.texts[2] as UIText;
        _emptyText = uiComponents.texts[3] as UIText;
        _emptyText.text = Game.LOC_TEXT("ARTICLE_VIEW_02");
        _closeButton = uiComponents.buttons[0] as UIButton;
        _scrollRect = uiComponents.scrollRects[0];
        ArticleItem template = uiComponents.objs[0].AddComponent<ArticleItem>();
        template.Initialize();
        _items.Add(template);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        List<ArticleVO> articles = _viewModel.GetArticleVOs();
        for (int i = 0; i < articles.Count; i++)
        {
            // The pool grows one clone at a time: with 3 pooled items and 5 articles, i = 3 and i
            // = 4 each add a clone under the scroll content.
            if (i == _items.Count)
            {
                ArticleItem clone = Instantiate(_items[0], _scrollRect.content, false);
                clone.Initialize();
                _items.Add(clone);
            }
            _items[i].gameObject.SetActive(true);
            // Cleared on every item so no highlight from an earlier visit remains before Select
            // marks one.
            _items[i].isClick = false;
            _items[i].RefreshArticleItem(articles[i]);
            // Assigned rather than added, so setting it again on each visit does not stack
            // handlers.
            UIEventTriggerInScrollRect.Get(_items[i]).onClick = OnClickArticle;
        }
        // Items beyond the current count stay pooled but hidden; with 5 pooled items and 2
        // articles, items 2 to 4 are hidden.
        for (int i = articles.Count; i < _items.Count; i++)
        {
            _items[i].gameObject.SetActive(false);
        }
        _emptyText.gameObject.SetActive(articles.Count == 0);
        _scrollRect.verticalNormalizedPosition = 1;
        // The first article starts selected, so its text is shown at once.
        Select(articles.Count > 0 ? _items[0] : null);
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_closeButton).onClick = OnClickClose;
        Game.SoundManager.Binder.BindGameObjectClickSound(_closeButton.gameObject, "audio_fd_button_cancel");
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_closeButton).onClick = null;
    }

    private void OnClickArticle(GameObject go)
    {
        Select(go.GetComponent<ArticleItem>());
    }

    /// <summary>
    /// Null clears both texts and marks nothing. The previous item is unmarked first, so only one
    /// item stays marked through this method.
    /// </summary>
    private void Select(ArticleItem item)
    {
        if (_selectedItem != null)
        {
            _selectedItem.isClick = false;
        }
        _selectedItem = item;
        _nameText.text = item == null ? string.Empty : item.articleName;
        _descriptionText.text = item == null ? string.Empty : item.description;
        if (item != null)
        {
            item.isClick = true;
        }
    }

    private void OnClickClose(GameObject go)
    {
        Close();
    }
}
