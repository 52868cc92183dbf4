/*
 * Shows a modal alert with an optional title, optional content and up to two buttons, each with
 * its own callback. Init reads every part from uiComponents by fixed index. Each OnEnter hides the
 * title, the content and both buttons, so a caller reveals only the parts it sets through the
 * chainable setters. The red button runs the base handler and then its callback. The blue button
 * closes the view first and runs its callback only once the close has completed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AlertView : SmallWindowView
{
    public new const string UI_RES_NAME = "AlertPanel";

    protected UIText _title;
    protected UIText _content;
    protected UIText _redLabel;
    protected UIText _blueLabel;

    protected Action _blueBtnCallback;
    protected Action _redBtnCallback;

    protected GameObject _contentLayout;
    protected GameObject _btnLayout;


    public override void Init()
    {
        base.Init();
        InitComponent();
    }

    protected override void InitComponent()
    {
        // These indexes must match the prefab's order: texts 0–3 are title, content, red label and
        // blue label; buttons 0 and 1 are red and blue; objs 0 and 1 are the content and button
        // layouts.
        _title = uiComponents.texts[0] as UIText;
        _content = uiComponents.texts[1] as UIText;
        _redBtn = uiComponents.buttons[0];
        _blueBtn = uiComponents.buttons[1];
        _redLabel = uiComponents.texts[2] as UIText;
        // Only the red button gets a click sound bound here.
        Game.SoundManager.Binder.BindGameObjectClickSound(_redBtn.gameObject, "audio_fd_button_cancel");
        _blueLabel = uiComponents.texts[3] as UIText;
        _contentLayout = uiComponents.objs[0];
        _btnLayout = uiComponents.objs[1];
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Only visibility is reset; texts, styles and stored callbacks keep their values until a
        // setter replaces them.
        HideAll();
    }

    private void HideAll()
    {
        _title.gameObject.SetActive(false);
        _content.gameObject.SetActive(false);
        _blueBtn.gameObject.SetActive(false);
        _redBtn.gameObject.SetActive(false);
    }


    protected override void OnRedButtonClicked(GameObject go)
    {
        base.OnRedButtonClicked(go);
        // With no red callback the method returns early and leaves the blue callback stored as it
        // was.
        if (_redBtnCallback == null)
        {
            return;
        }
        _redBtnCallback.Invoke();
        // Both callbacks are cleared after one use, so a later showing needs new handlers.
        _blueBtnCallback = null;
        _redBtnCallback = null;
    }

    protected override void OnBlueButtonClicked(GameObject go)
    {
        // The callback is wrapped in the close completion, so it runs after the view has finished
        // closing rather than on the click.
        Game.ViewManager.CloseView(this, true, () => {
            if (_blueBtnCallback == null)
            {
                return;
            }
            _blueBtnCallback.Invoke();
            _blueBtnCallback = null;
            _redBtnCallback = null;
        });
    }

    #region Setters
    public AlertView SetTitle(string value)
    {
        // A null or empty title leaves the title hidden (OnEnter hid it), which is how a caller
        // shows an alert without one.
        if (!string.IsNullOrEmpty(value))
        {
            _contentLayout.gameObject.SetActive(false);
            _title.text = value;
            _title.gameObject.SetActive(true);
            _contentLayout.gameObject.SetActive(true);
        }
        return this;
    }

    public AlertView SetContent(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            _contentLayout.gameObject.SetActive(false);
            _content.text = value;
            _content.gameObject.SetActive(true);
            _contentLayout.gameObject.SetActive(true);
        }
        return this;
    }

    public AlertView SetBlueLabel(string value)
    {
        // Unlike SetTitle and SetContent, this has no empty check, so any value, including an
        // empty string, shows the blue button.
        _btnLayout.gameObject.SetActive(false);
        _blueLabel.text = value;
        _blueBtn.gameObject.SetActive(true);
        _btnLayout.gameObject.SetActive(true);
        return this;
    }

    public AlertView SetRedLabel(string value)
    {
        _btnLayout.gameObject.SetActive(false);
        _redLabel.text = value;
        _redBtn.gameObject.SetActive(true);
        _btnLayout.gameObject.SetActive(true);
        return this;
    }

    /// <summary>
    /// The style setters return void, so they can't be chained, and they leave visibility
    /// unchanged.
    /// </summary>
    public void setTitleStyle(string value)
    {
        _title.StyleName = value;
    }

    public void setContentStyle(string value)
    {
        _content.StyleName = value;
    }

    public void setRedLabelStyle(string value)
    {
        _redLabel.StyleName = value;
    }

    public void setBlueLabelStyle(string value)
    {
        _blueLabel.StyleName = value;
    }

    public AlertView SetRedBtnHandler(Action redBtnCallback)
    {
        // Only stored here; it runs on a red click and is cleared afterwards.
        _redBtnCallback = redBtnCallback;
        return this;
    }

    public AlertView SetBlueBtnHandler(Action blueBtnCallback)
    {
        _blueBtnCallback = blueBtnCallback;
        return this;
    }
    #endregion
}
