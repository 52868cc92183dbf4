/*
 * In-combat settings dialog. Init caches the view model, binds the buttons and texts by index, and
 * sets the static labels once. OnEnter reads a tuple of site id and round, looks up the site
 * details, and then sets button visibility, the round text, the victory conditions and the title.
 * Back closes the dialog, settings opens GameSettingView, and rebirth calls Revive. Surrender
 * closes this dialog and asks for confirmation in an AlertView, and only its blue button
 * surrenders.
 */
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CombatSetView : Dialog
{
    public const string UI_RES_NAME = "CombatSetPanel";

    private Button _setBtn;
    private Button _rebirthBtn;
    private Button _surrenderBtn;
    private Button _backBtn;

    private Text _passContent;
    private Text _roundLabel;
    private Text _passLabel;
    private Text _titleText;

    private CombatSetViewModel _viewModel;
    private SiteDetailVO _vo;

    public override void Init()
    {
        base.Init();

        _viewModel = Game.ViewModelManager.combatSetViewModel;

        InitComponent();

        SetLabels();
    }

    private void InitComponent()
    {
        // The prefab's buttons and texts lists must keep this order.
        _setBtn = this.uiComponents.buttons[0];
        _rebirthBtn = this.uiComponents.buttons[1];
        _surrenderBtn = this.uiComponents.buttons[2];
        _backBtn = this.uiComponents.buttons[3];
        _passLabel = this.uiComponents.texts[0];
        _passContent = this.uiComponents.texts[1];
        _roundLabel = this.uiComponents.texts[2];
        _titleText = this.uiComponents.texts[3];
    }

    private void SetLabels()
    {                                                                                                             
        _passLabel.text = Game.LOC_TEXT("SITE_TEXT_01");

        var setLabel = _setBtn.GetComponentInChildren<UIText>();
        setLabel.text = Game.LOC_TEXT("BTN_09");

        var rebirthLabel = _rebirthBtn.GetComponentInChildren<UIText>();
        rebirthLabel.text = Game.LOC_TEXT("BTN_10");

        var surrenderLabel = _surrenderBtn.GetComponentInChildren<UIText>();
        surrenderLabel.text = Game.LOC_TEXT("BTN_11");

        var backLabel = _backBtn.GetComponentInChildren<UIText>();
        backLabel.text = Game.LOC_TEXT("BTN_04");
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // While the guide is enabled, both surrender and rebirth are hidden.
        _surrenderBtn.gameObject.SetActive(!GameData.GuideEnable);
        _rebirthBtn.gameObject.SetActive(!GameData.GuideEnable);

        // The data must be a Tuple<int, int> of site id followed by round number.
        var tuple = (Tuple<int, int>)data;
        int siteId = tuple.First;
        int round = tuple.Second;

        _vo = _viewModel.GetSiteDetailVo(siteId);

        // Must run after _vo is set because it reads the site's conditions; it replaces the
        // rebirth visibility set just above.
        HideRebirthBtn();

        UpdateRoundText(round);

        UpdatePassLabels(siteId);
    }

    private void UpdateRoundText(int round)
    {
        _roundLabel.text = Game.LOC_TEXT("BATTLE_TEXT_11") + " " + round;
    }

    private void UpdatePassLabels(int siteid)
    {
        List<string> conditions = _vo.victoryConditions;
        // Zero or one condition is shown in full, while with more the last one is left out.
        // Example: A, B, C shows "A\nB"; an empty list shows an empty string.
        string conditionText = conditions.Count <= 1
            ? string.Join("\n", conditions.ToArray(), 0, conditions.Count)
            : string.Join("\n", conditions.ToArray(), 0, conditions.Count - 1);
        _passContent.text = "<size>" + conditionText + "</size>";

        var chapter = DataHelper.GetChapter(_vo.chapterId);
        _titleText.text = _vo.name + " " + _vo.description;
    }

    private void HideRebirthBtn()
    {
        // Rebirth is shown only when the guide is off, the site is not REFIT, and no condition
        // equals the localized "Nonitem" text exactly.
        _rebirthBtn.gameObject.SetActive(!GameData.GuideEnable && !(_vo.victoryConditions.Contains(Game.LOC_TEXT("Nonitem"))) && !(_vo.type == SiteType.REFIT));
    }

    private void OnBackBtnClick(GameObject go = null)
    {
        Close();
    }

    /// <summary>
    /// Static because it uses only global managers. The settings dialog closes before the alert
    /// opens, and only the blue button gets a handler here.
    /// </summary>
    private static void OnSurrenderBtnClick(GameObject go)
    {
        Game.ViewManager.CloseView<CombatSetView>();

        var alert = Game.ViewManager.ShowView<AlertView>(null);
        alert.SetTitle(Game.LOC_TEXT_N("BATTLE_TEXT_05"))
             .SetContent(Game.LOC_TEXT_N("BATTLE_TEXT_06"))
             .SetBlueLabel(Game.LOC_TEXT_N("BTN_03"))
             .SetRedLabel(Game.LOC_TEXT_N("BTN_04"))
             .SetBlueBtnHandler(()=>
             {
                 CombatManager.GetInstance().Surrender();
             });
    }

    private void OnSetBtnClick(GameObject go)
    {
        Game.ViewManager.ShowView<GameSettingView>(null);
    }

    private void OnRebirthBtnClick(GameObject go)
    {
        CombatManager.GetInstance().Revive();
    }

    public override void AddListener()
    {
        base.AddListener();

        UIEventTrigger.Get(_backBtn).onClick = OnBackBtnClick;
        // The cancel sound is bound to the back button only.
        Game.SoundManager.Binder.BindGameObjectClickSound(_backBtn.gameObject, "audio_fd_button_cancel");
        UIEventTrigger.Get(_surrenderBtn).onClick = OnSurrenderBtnClick;
        UIEventTrigger.Get(_setBtn).onClick = OnSetBtnClick;
        UIEventTrigger.Get(_rebirthBtn).onClick = OnRebirthBtnClick;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();

        UIEventTrigger.Get(_backBtn).onClick = null;
        UIEventTrigger.Get(_surrenderBtn).onClick = null;
        UIEventTrigger.Get(_setBtn).onClick = null;
        UIEventTrigger.Get(_rebirthBtn).onClick = null;
    }
}
