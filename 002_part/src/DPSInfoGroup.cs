/*
 * Drives a battle info panel made of a skill-name label and two RoleDPSInfo panels, one for the
 * attacking side and one for the defending side. InitComponent must run first, since it takes the
 * label, the icon background and both panels from uiComponents by index and attaches the
 * RoleDPSInfo components. Each of the three Show methods sets the label and pushes the two roles,
 * with their matching result data, into the panels. UpdateHP, Clean and Unload forward the same
 * call to both panels.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class DPSInfoGroup : CustomComponent {

    /// <summary>
    /// 攻击方DPS
    /// </summary>
    private RoleDPSInfo _aDPSInfo;

    /// <summary>
    /// 防守方DPS
    /// </summary>
    private RoleDPSInfo _bDPSInfo;

    /// <summary>
    /// 技能名称
    /// </summary>
    private Text _skillNameText;

    private Image _iconBg;

    protected override void InitComponent() {
        base.InitComponent();

        //技能名称
        _skillNameText = uiComponents.texts[0];
        //攻击方DPS信息
        _aDPSInfo = uiComponents.objs[0].AddComponent<RoleDPSInfo>();
        _aDPSInfo.Initialize();
        //防守方DPS信息
        _bDPSInfo = uiComponents.objs[1].AddComponent<RoleDPSInfo>();
        _bDPSInfo.Initialize();
        _iconBg = uiComponents.images[0];
    }

    /// <summary>
    /// 预览预警（移动结束）
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public void ShowPreDPSInfo(RoleVO a, RoleVO b, AttackResultVO resultVo) {
        _skillNameText.text = Game.LOC_TEXT("BATTLE_TEXT_08");
        // a is always paired with resultVo.executor and b with resultVo.target, in that fixed
        // order, with no team check.
        _aDPSInfo.UpdateInfo(a, resultVo.executor);
        _bDPSInfo.UpdateInfo(b, resultVo.target);
    }

    /// <summary>
    /// 技能名称+双方DPS
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public void ShowDPSInfo(RoleVO a, RoleVO b, CombatActionAttackResultVO resultVo) {
        _skillNameText.text = Game.LOC_TEXT("BATTLE_TEXT_08");// 战斗预警

        List<RoleAttackResultVO> dpsList = resultVo.data;
        // Find returns null when no entry has the role's id, and that null is passed on unchanged
        // to UpdateBattleBeginInfo.
        RoleAttackResultVO aDPSVo = dpsList.Find(item => item.id == a.id);
        RoleAttackResultVO bDPSVo = dpsList.Find(item => item.id == b.id);

        // Keeps the attack-team role in _aDPSInfo: if a is not on the attack team, a and b swap
        // panels, each together with its own result.
        if (a.teamType == CombatConstant.COMBAT_TEAM_TYPE_ATTACK) {
            _aDPSInfo.UpdateBattleBeginInfo(a, aDPSVo);
            _bDPSInfo.UpdateBattleBeginInfo(b, bDPSVo);
        } else {
            _aDPSInfo.UpdateBattleBeginInfo(b, bDPSVo);
            _bDPSInfo.UpdateBattleBeginInfo(a, aDPSVo);
        }
    }

    /// <summary>
    /// 技能名称+双方HP
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public void ShowMSInfo(RoleVO a, RoleVO b, AttackResultVO resultVo) {
        UpdateSkillNameText(resultVo.skillId);

        _aDPSInfo.UpdateMSInfo(a, resultVo.executor);
        _bDPSInfo.UpdateMSInfo(b, resultVo.target);
    }

    public void UpdateHP(string id, int value) {
        // Both panels receive the same id and value, and each RoleDPSInfo decides whether its bar
        // changes.
        _aDPSInfo.UpdateHpProgressbar(id, value);
        _bDPSInfo.UpdateHpProgressbar(id, value);
    }

    private void UpdateSkillNameText(int id) {
        RoleSkill skillVo = DataHelper.GetRoleSkill(id);
        _skillNameText.text = skillVo.name;
    }

    public override void Clean() {
        base.Clean();
        _aDPSInfo.Clean();
        _bDPSInfo.Clean();
    }

    public override void Unload() {
        base.Unload();

        _iconBg.sprite = null;
        _iconBg = null;
        _skillNameText = null;

        _aDPSInfo.Unload();
        _bDPSInfo.Unload();
    }
}
