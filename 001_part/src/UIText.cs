/*
 * Applies a named text style, fetched from a static factory shared by all instances, to a Unity UI
 * Text on Awake, on editor validation and whenever StyleName is set. The factory must be assigned
 * before any of these, or UpdateStyle throws. A found style sets font, color and size and adds or
 * removes Shadow and Outline effects; a missing one logs a warning.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIText : Text
{
	[SerializeField()] protected string _styleName;

	public static IGetTextStyle textStyleFactory { get; set; }

	public UIText()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		UpdateStyle();
	}

	protected override void OnValidate()
	{
		base.OnValidate();
		UpdateStyle();
	}

	public virtual string StyleName
	{
		get
		{
			return _styleName;
		}

		set
		{
			_styleName = value;
			UpdateStyle();
		}
	}

	protected virtual void UpdateStyle()
	{
		ITextStyle style;

		if (textStyleFactory != null)
		{
			style = textStyleFactory.GetStyle(_styleName);
		}
		else
		{
			throw new System.Exception("Text style factory can't be null.");
		}

		// Fallbacks used when the lookup returns null: font id 0, white, size 22.
		var fontId = 0;
		var fontColor = Color.white;
		var fontSize = 22;

		if (style != null)
		{
			// A clear stroke color destroys both effects; otherwise each is kept but enabled only
			// when its distance is nonzero.
			if (style.strokeColor != Color.clear)
			{
				var shadow = gameObject.GetComponent<Shadow>();
				if (!shadow) shadow = gameObject.AddComponent<Shadow>();
				shadow.effectColor = style.strokeColor;
				shadow.effectDistance = style.shadowEffectDistance;
				shadow.enabled = style.shadowEffectDistance != Vector2.zero;

				var outline = gameObject.GetComponent<Outline>();
				if (!outline) outline = gameObject.AddComponent<Outline>();
				outline.effectColor = style.strokeColor;
				outline.effectDistance = style.strokeEffectDistance;
				outline.enabled = style.strokeEffectDistance != Vector2.zero;
			}
			else
			{
				var shadow = gameObject.GetComponent<Shadow>();

				if (shadow)
				{
					Destroy(shadow);
				}

				var outline = gameObject.GetComponent<Outline>();

				if (outline)
				{
					Destroy(outline);
				}
			}

			fontId = style.fontId;
			fontColor = style.color;
			fontSize = style.fontSize;
		}
		else
		{
			Log.Warn("Text style not found:", _styleName);
		}

		font = textStyleFactory.GetFont(fontId);
		color = fontColor;
		this.fontSize = fontSize;
	}
}
