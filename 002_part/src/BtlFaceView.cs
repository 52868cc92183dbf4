using System;
using UnityEngine;

/// <summary>
/// The battle HUD above BattleMapView: round counter, menu (CombatSetView), end turn, swap
/// places, the enemies' danger outline, the info of the last tapped role and the fight
/// prediction. data is the BattleMapView it serves; the buttons work only while the map waits
/// for the player.
/// uiComponents: texts[0] round, buttons[0] menu, buttons[1] end turn, buttons[2] swap,
/// buttons[3] danger outline, objs[0] role info (BattleRoleHeadInfoGroup), objs[1] fight
/// prediction (DPSInfoGroup).
/// </summary>
public class BtlFaceView : BaseView
{
    public const string UI_RES_NAME = "BtlFacePanel";

    private UIText _roundText;
    private UIButton _menuButton;
    private UIButton _endRoundButton;
    private UIButton _swapButton;
    private UIButton _dangerButton;
    private BattleRoleHeadInfoGroup _roleInfo;
    private DPSInfoGroup _dpsInfo;

    private BattleMapView _map;

    public override void Init()
    {
        base.Init();
        _roundText = uiComponents.texts[0] as UIText;
        _menuButton = uiComponents.buttons[0] as UIButton;
        _endRoundButton = uiComponents.buttons[1] as UIButton;
        _endRoundButton.buttonText.text = Game.LOC_TEXT("BATTLE_TEXT_09");
        _swapButton = uiComponents.buttons[2] as UIButton;
        _swapButton.buttonText.text = Game.LOC_TEXT("BATTLE_TEXT_10");
        _dangerButton = uiComponents.buttons[3] as UIButton;
        _dangerButton.buttonText.text = Game.LOC_TEXT("BATTLE_TEXT_12");
        _roleInfo = uiComponents.objs[0].AddComponent<BattleRoleHeadInfoGroup>();
        _roleInfo.Initialize();
        _dpsInfo = uiComponents.objs[1].AddComponent<DPSInfoGroup>();
        _dpsInfo.Initialize();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _map = (BattleMapView)data;
        _roundText.text = string.Empty;
        _roleInfo.gameObject.SetActive(false);
        _dpsInfo.gameObject.SetActive(false);
        // The tutorial plays fixed steps, so the heroes keep their places.
        _swapButton.gameObject.SetActive(!GameData.GuideEnable);
        SetPlayerTurn(false);
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_menuButton).onClick = OnClickMenu;
        UIEventTrigger.Get(_endRoundButton).onClick = OnClickEndRound;
        UIEventTrigger.Get(_swapButton).onClick = OnClickSwap;
        UIEventTrigger.Get(_dangerButton).onClick = OnClickDanger;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_menuButton).onClick = null;
        UIEventTrigger.Get(_endRoundButton).onClick = null;
        UIEventTrigger.Get(_swapButton).onClick = null;
        UIEventTrigger.Get(_dangerButton).onClick = null;
    }

    public override void OnExit()
    {
        base.OnExit();
        _roleInfo.Clean();
        _dpsInfo.Clean();
    }

    public void SetRound(int round, int roundLimit)
    {
        // A round limit of 0 means none.
        _roundText.text = Game.LOC_TEXT("BATTLE_TEXT_04") + round + (roundLimit > 0 ? "/" + roundLimit : string.Empty);
    }

    public void SetPlayerTurn(bool playerTurn)
    {
        _endRoundButton.interactable = playerTurn;
        _swapButton.interactable = playerTurn;
    }

    public void HideSwapButton()
    {
        _swapButton.gameObject.SetActive(false);
    }

    public void ShowRoleInfo(RoleVO roleVo)
    {
        _roleInfo.gameObject.SetActive(true);
        _roleInfo.ShowRoleInfo(roleVo);
    }

    /// <summary>
    /// The player's pick of a target: the engine's forecast for both sides.
    /// </summary>
    public void ShowPreDPSInfo(RoleVO executor, RoleVO target, AttackResultVO result)
    {
        _dpsInfo.gameObject.SetActive(true);
        _dpsInfo.ShowPreDPSInfo(executor, target, result);
    }

    /// <summary>
    /// The fight about to be played (attack prediction action).
    /// </summary>
    public void ShowDPSInfo(RoleVO a, RoleVO b, CombatActionAttackResultVO result)
    {
        _dpsInfo.gameObject.SetActive(true);
        _dpsInfo.ShowDPSInfo(a, b, result);
    }

    public void HideDPSInfo()
    {
        _dpsInfo.gameObject.SetActive(false);
    }

    public void UpdateHP(string roleId, int change)
    {
        if (_dpsInfo.gameObject.activeSelf)
        {
            _dpsInfo.UpdateHP(roleId, change);
        }
    }

    private void OnClickMenu(GameObject go)
    {
        if (_map.inputEnabled)
        {
            Game.ViewManager.ShowView<CombatSetView>(new Tuple<int, int>(_map.siteId, _map.round));
        }
    }

    private void OnClickEndRound(GameObject go)
    {
        _map.EndRound();
    }

    private void OnClickSwap(GameObject go)
    {
        _map.ToggleSwap();
    }

    private void OnClickDanger(GameObject go)
    {
        _map.ToggleDangerRange();
    }
}
