using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop's promotion chest: one PromotionItem tile per running promotion (price, picture,
/// countdown). A tap on a tile opens that promotion in ShopPromotionView. data is the
/// List&lt;PromotionProduct&gt; from ShopViewModel.GetPromotionCallback.
/// uiComponents: texts[0] title, buttons[0] close, objs[0] tile layout, objs[1] tile template
/// (PromotionItem; its root carries a UIButton).
/// </summary>
public class ShopAllPromotionView : Dialog
{
    public const string UI_RES_NAME = "ShopAllPromotionPanel";

    private UIText _titleText;
    private UIButton _closeButton;
    private GameObject _itemLayout;

    /// <summary>
    /// Tiles are kept and reused between openings: a PromotionItem keeps its countdown running
    /// once started, so a destroyed tile would still be ticked.
    /// </summary>
    private readonly List<PromotionItem> _items = new List<PromotionItem>();

    public override void Init()
    {
        base.Init();
        _titleText = uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("SHOP_VIEW_07");
        _closeButton = uiComponents.buttons[0] as UIButton;
        _itemLayout = uiComponents.objs[0];
        PromotionItem template = uiComponents.objs[1].AddComponent<PromotionItem>();
        template.Initialize();
        _items.Add(template);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        var promotions = (List<PromotionProduct>)data;
        for (int i = 0; i < promotions.Count; i++)
        {
            if (i == _items.Count)
            {
                PromotionItem item = Instantiate(_items[0], _itemLayout.transform, false);
                item.Initialize();
                _items.Add(item);
            }
            _items[i].gameObject.SetActive(true);
            UIEventTrigger.Get(_items[i]).onClick = OnClickPromotion;
            _items[i].UpdateItem(promotions[i]);
        }
        for (int i = promotions.Count; i < _items.Count; i++)
        {
            _items[i].gameObject.SetActive(false);
        }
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
        foreach (PromotionItem item in _items)
        {
            UIEventTrigger.Get(item).onClick = null;
        }
    }

    private void OnClickPromotion(GameObject go)
    {
        PromotionItem item = go.GetComponent<PromotionItem>();
        Game.ViewManager.ShowView<ShopPromotionView>(new List<PromotionProduct> { item.promotionProduct });
    }

    private void OnClickClose(GameObject go)
    {
        Close();
    }
}
