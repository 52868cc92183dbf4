/*
 * An attribute cell that adds a per-attribute icon and a progress bar. It rebinds its slots itself
 * without calling the base InitComponent. Only UpdateAttributeItemWithType sets the icon and the
 * bar; the inherited UpdateAttributeItem updates just the text.
 */
using UnityEngine.UI;

public class FigureAttributeItem : AttributeItem
{
    public Slider progress;

    protected Image attributeIcon;

    protected override void InitComponent()
    {
        attributeIcon     = uiComponents.images[0];
        attributeValueText = uiComponents.texts[0] as UIText;
        progress = uiComponents.sliders[0];
        UIEventTrigger.Get(this.gameObject).onClick = ShowDescription;
    }

    public override void UpdateAttributeItemWithType(AttributeVO vo)
    {
        _attributeVo = vo;
        UIUtils.SetSprite(attributeIcon, _attributeVo.icon +"_1");
        UpdateShowValue();
        UpdateProgress();
    }

    protected void UpdateProgress()
    {
        int value    = _attributeVo.resultValue;
        int maxValue = _attributeVo.maxValue;
        progress.maxValue = maxValue;
        // Positive values below 15% of the maximum are drawn at 15%. With a maximum of 200, a
        // value of 10 shows as 30, a value of 50 shows as 50, and 0 or less shows an empty bar.
        if (value > 0)
        {
            if (value < progress.maxValue *0.15f)
            {
                progress.value = progress.maxValue * 0.15f;
            }
            else
            {
                progress.value = value;
            }
        }
        else
        {
            progress.value = 0;
        }
    }
}
