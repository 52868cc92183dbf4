/*
 * One button in the language list: it shows a language name, passes its language to a click
 * callback, and swaps its sprite when that language is the active one.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;using UnityEngine.UI;

public class LanguageCell : CustomComponent
{
    private UIButton _button;
    private Language _language;

    protected override void InitComponent()
    {
        base.InitComponent();
        _button = uiComponents.buttons[0] as UIButton;
    }

    public void SetLanguage(Language language)
    {
        _language = language;
        _button.buttonText.text = language.name;
        SetSelectedImage();
    }

    public void ClickCallback(System.Action<Language> callback)
    {
        UIEventTriggerInScrollRect.Get(_button).onClick = (GameObject go) =>
        {
            callback(_language);
        };
    }

    public void SetSelectedImage()
    {
        // Only the cell matching the current language changes, so calling this on every cell
        // highlights just one.
        if (_language.language != Game.LanguageManager.language)
            return;
        
        Image image = _button.GetComponent<Image>();
        UIUtils.SetSprite(image,"button_07");
    }

    public void SetUnSelectedImage()
    {
        // Must run before the current language changes; otherwise no cell matches and the old
        // highlight stays.
        if (_language.language != Game.LanguageManager.language)
            return;
        
        Image image = _button.GetComponent<Image>();
        UIUtils.SetSprite(image,"button_06");
    }
}
