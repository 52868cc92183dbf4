/*
 * Shows one attribute as a number and a slider, plus an optional "+N" box for an increase.
 */
using UnityEngine;
using UnityEngine.UI;
public class RoleAttributeGroup2 : CustomComponent
{
    private Text _valueText;
    private Slider _slider;
    private GameObject _addBox;


    public RoleAttributeGroup2() : base()
    {

    }

    protected override void InitComponent()
    {
        base.InitComponent();
        _valueText = uiComponents.texts[0];
        _slider = uiComponents.sliders[0];
        _addBox = uiComponents.objs[0];
    }

    public void UpdateValue(int value, int maxValue)
    {
        _valueText.text = value.ToString();
        // maxValue is set first, so the value is not clamped to the old maximum.
        _slider.maxValue = maxValue;
        _slider.value = value;
    }

    public void ShowUpValue(int upValue)
    {
        // A zero or negative increase leaves the box as it is rather than hiding it; 5 shows "+5".
        if (upValue <= 0)
            return;

        _addBox.gameObject.SetActive(true);
        // The first Text under the box receives the label.
        _addBox.transform.GetComponentInChildren<Text>().text = "+" + upValue;
    }

    public void HideUpValue()
    {
        _addBox.gameObject.SetActive(false);
    }

}
