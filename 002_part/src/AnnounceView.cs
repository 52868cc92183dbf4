/*
 * Shows an announcement passed in as view data by setting its title and content text, with one
 * button that closes the view only when the announcement is not locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnnounceView : Dialog
{
    public const string UI_RES_NAME = "AnnouncePanel";

    private Text _titleText;
    private Text _contentText;

    private Text _btnText;
    
    private Button _button;

    private bool _locked = true;

    public override void Init()
    {
        base.Init();
        InitComponents();
        InitStaticalLabels();
    }

    private void InitComponents()
    {
        _titleText = uiComponents.texts[0];
        _contentText = uiComponents.texts[1];
        _btnText = uiComponents.texts[2];
        _button = uiComponents.buttons[0];
    }

    private void InitStaticalLabels()
    {
        _btnText.text = Game.LOC_TEXT("BTN_01");
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // The view data must be an Announce; its own locked flag then replaces this default of
        // true.
        _locked = true;
        var announcement = (Announce) data;
        _locked = announcement.locked;
        UpdateTitleText(announcement.title);
        UpdateContentText(announcement.content);
    }

    private void UpdateTitleText(string title)
    {
        _titleText.text = title;
    }

    private void UpdateContentText(string content)
    {
        _contentText.text = content;
    }
    
    #region Listeners

    private void OnCloseBtnClick(GameObject go)
    {
        // Clicks do nothing while locked; otherwise the view manager closes this view type.
        if (_locked) return;
        Game.ViewManager.CloseView<AnnounceView>();
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_button).onClick = OnCloseBtnClick;
    }
    
    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_button).onClick = null;
    }

    #endregion
    
    public override void OnExit()
    {
        base.OnExit();
    }
}
