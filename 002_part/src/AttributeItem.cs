/*
 * Shows one attribute's formatted value and opens a vertical click tip, carrying the attribute
 * record, when its GameObject is clicked. Both update methods store the record and redraw through
 * UpdateShowValue, which subclasses override to add more display. The tip always receives whatever
 * record was stored last.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttributeItem : CustomComponent
{
    protected UIText attributeValueText;
    protected Image _icon;
    protected Image _background;
    protected AttributeVO _attributeVo;

    protected override void InitComponent()
    {
        attributeValueText = uiComponents.texts[0] as UIText;
        _icon = uiComponents.images[0];

        UIEventTrigger.Get(this.gameObject).onClick = ShowDescription;
    }

    public virtual void UpdateAttributeItemWithType(AttributeVO vo)
    {
        _attributeVo = vo;
        UpdateShowValue();
    }

    public virtual void UpdateAttributeItem(AttributeVO vo)
    {
        _attributeVo = vo;
        UpdateShowValue();
    }

    protected virtual void UpdateShowValue()
    {
        attributeValueText.text = _attributeVo.resultformatValue;
    }

    /// <summary>
    /// The go argument is ignored, and the tip is always anchored to this item's own GameObject.
    /// </summary>
    protected virtual void ShowDescription(GameObject go = null)
    {
        TipsManager.TipsData tipsData = new TipsManager.TipsData();
        tipsData.trigger = this.gameObject;
        tipsData.data    = _attributeVo;
        tipsData.direction = TipsDirection.VERTICAL;
        tipsData.isShowClickObjBG = true;
        Game.TipsManager.ShowTips<TipsClickView>(tipsData);
    }

    /// <summary>
    /// Runs after the base class has cleared the UIComponents slot arrays, then drops this item's
    /// own icon sprite and references.
    /// </summary>
    public override void Unload()
    {
        base.Unload();
        _icon.sprite = null;
        _icon = null;
        attributeValueText = null;
    }
}
