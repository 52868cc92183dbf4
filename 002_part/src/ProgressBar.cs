/*
 * Wraps a Slider and its child text as a progress bar, with an optional max value and a text
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Progressbar : CustomComponent
{
	private UIText _barText;

	private Slider _slider;

	protected override void InitComponent()
	{
		_barText = base.gameObject.GetComponentInChildren<Text>() as UIText;
		_slider = base.gameObject.GetComponent<Slider>();
	}

	public void UpdateValue(int value, int maxValue)
	{
		_slider.maxValue = maxValue;
		// Values 1 and 2 are raised to 3 and others pass through unchanged, so 2 shows 3, 0 shows
		// 0 and 7 shows 7.
		_slider.value = ((value >= 3 || value <= 0) ? value : 3);
	}

	public void UpdateValue(int value)
	{
		_slider.value = ((value >= 3 || value <= 0) ? value : 3);
	}

	public void UpdateText(int amount, int maxAmount)
	{
		_barText.text = amount + "/" + maxAmount;
	}

	public void UpdateText(string text)
	{
		_barText.text = text;
	}
}
