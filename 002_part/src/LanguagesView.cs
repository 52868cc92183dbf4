/*
 * Dialog that lists every language from the manager's config as a clickable cell. After the player
 * confirms a choice, it switches the active language and restarts the game. Init fills the list
 * once, and each cell is loaded asynchronously and wired to ChangeLanguage. The back button closes
 * the dialog; it is bound in AddListener and cleared in RemoveListener.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;using System;using SRF;using DG.Tweening;using UnityEngine.UI;

public class LanguagesView : Dialog
{
	public const string UI_RES_NAME = "LanguagesPanel";

    private UIText _titleLabel;
    private UIButton _backBtn;
    private GameObject _content;

    public override void Init()
    {
        base.Init();
        InitComponents();
        InitStaticalLabels();
        ShowLanguages();
    }

    private void InitComponents()
    {
        _titleLabel = (UIText)uiComponents.texts[0];
        _backBtn = (UIButton)uiComponents.buttons[0];
        _content = uiComponents.objs[0];
    }

    private void InitStaticalLabels()
    {
        _titleLabel.text = Game.LOC_TEXT("GAME_SET_TEXT_12");
        _backBtn.buttonText.text = Game.LOC_TEXT("BTN_04");
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }

    private void ShowLanguages()
    {
        // Clears any cells left in the container before creating new ones, so a second call does
        // not duplicate entries.
        _content.transform.DestroyChildren();
        List<Language> languageList = Game.LanguageManager.config.languages;
        languageList.ForEach(language =>
        {
            // Cells are added inside the load callback, so the list fills as each prefab instance
            // arrives rather than when this method returns.
            PrefabUtils.GetGameObjectAsync("ChooseLanguageCell", (languageItem) =>
            {
                languageItem.transform.SetParent(_content.transform,false);
                var languageCell = languageItem.AddComponent<LanguageCell>();
                languageCell.Initialize();
                languageCell.SetLanguage(language);
                languageCell.ClickCallback(ChangeLanguage);
            });
        });
    }
    
    public void ChangeLanguage(Language language)
    {
        // Nothing changes until the confirmation's blue button is pressed.
        AlertView alertView = Game.ViewManager.ShowView<AlertView>(null, false, true);
        alertView.SetContent(Game.LOC_TEXT("GAME_SET_TEXT_13"))
            .SetBlueLabel(Game.LOC_TEXT("BTN_01"))
            .SetRedLabel(Game.LOC_TEXT("BTN_02"))
            .SetBlueBtnHandler(() =>
            {
                // Order matters: the old cell is reset while its language is still current, then
                // the new language is set so SelectedLanguage can find and highlight the new cell.
                UnSelectedLanguage();
                Game.LanguageManager.language = language.language;
                SelectedLanguage();
                
                // The restart is scheduled 0.2 seconds later through Utils.SetTimeout rather than
                // called directly.
                Action action = Game.Restart;
                Utils.SetTimeout(action, 0.2f);
            });
    }

    private void UnSelectedLanguage()
    {
        var languageCells = _content.transform.GetChildren();
        foreach (Transform child in languageCells)
        {
            LanguageCell languageCell = child.gameObject.GetComponent<LanguageCell>();
            languageCell.SetUnSelectedImage();
        }
    }
    private void SelectedLanguage()
    {
        var languageCells = _content.transform.GetChildren();
        foreach (Transform child in languageCells)
        {
            LanguageCell languageCell = child.gameObject.GetComponent<LanguageCell>();
            languageCell.SetSelectedImage();
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_backBtn).onClick = OnBackBtnClick;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_backBtn).onClick = null;
    }

    private void OnBackBtnClick(GameObject go)
    {
        Game.ViewManager.CloseView<LanguagesView>();
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
