using UnityEngine.UI;

/// <summary>
/// The battlefield picture behind BattleMapView, chosen by the site map. data is the
/// CombatInitMap of the combat.
/// uiComponents: images[0] battlefield.
/// </summary>
public class BattlegroundView : BaseView
{
    public const string UI_RES_NAME = "BattlegroundPanel";

    private Image _background;

    public override void Init()
    {
        base.Init();
        dispose = true;
        _background = uiComponents.images[0];
    }

    public override void OnEnter()
    {
        base.OnEnter();
        CombatInitMap map = (CombatInitMap)data;
        UIUtils.SetOnceSprite(_background, "battle_map_" + map.id);
    }

    public override void OnExit()
    {
        base.OnExit();
        UIUtils.SetLucidSprite(_background);
    }
}
