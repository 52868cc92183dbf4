/*
 * Variant of the level-up attribute panel for hero merging. It loads its own particle prefab,
 * closes its own view type and rewrites the level row to show the grade next to the level; all
 * other rows behave as in the base class.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Description:英雄合并升级显示界面
/// </summary>
public class HeroMergeInfoView : HeroLevelUpedAttributeInfoView
{
    public new const string UI_RES_NAME = "HeroMergeInfoPanel";

    protected override void ShowEffect()
    {
        PrefabUtils.GetGameObjectAsync("HeroMergeInfoPanel_Particle", effect =>
         {
             UIUtils.SetTransformLayer(effect, "FrontUI", true);
             effect.transform.SetParent(_effectBox.transform, false);
         });
    }

    protected override void UpdateAfterAttributeValues(FigureVO roleVo, HeroAttributeValueChangedVO changeVo)
    {
        // When the grade changes, the level is shown with the summed grade; e.g. level 30, grade 2
        // and change 1 give "30 +3", with true passed as the second argument. An unchanged
        // non-zero grade passes false, and no grade at all shows the bare level.
        if (changeVo.grade != 0)
        {
            // Unlike the base class, the after-value shows roleVo.level rather than
            // changeVo.level.
            var levelText = string.Format("{0}<color=#00C0FFFF> +{1}</color>", roleVo.level, roleVo.grade + changeVo.grade);
            _lvAttribute.ShowAfterValue(levelText, true);
        }
        else
            if (roleVo.grade != 0)
        {
            var levelText = string.Format("{0}<color=#00C0FFFF> +{1}</color>", roleVo.level, roleVo.grade);
            _lvAttribute.ShowAfterValue(levelText, false);
        }
        else
        {
            _lvAttribute.ShowAfterValue(roleVo.level);
        }
        _hpAttribute.ShowAfterValue(roleVo.hp.value + changeVo.hp);
        _atkAttribute.ShowAfterValue(roleVo.dmg.value + changeVo.dmg);
        _defMagAttribute.ShowAfterValue(roleVo.defMag.value + changeVo.defMag);
        _defPhyAttribute.ShowAfterValue(roleVo.defPhy.value + changeVo.defPhy);
        _speedAttribute.ShowAfterValue(roleVo.speed.value + changeVo.speed);
        _spAttribute.ShowAfterValue(roleVo.sp.value + changeVo.sp);
    }

    protected override void UpdateRoleAttributeValues(FigureVO roleVo, HeroAttributeValueChangedVO changeVo)
    {
        // In the before-value, the grade suffix appears only when the hero already has a non-zero
        // grade, e.g. level 30 with grade 2 shows "30 +2".
        if (roleVo.grade != 0)
        {
            var levelText = string.Format("{0}<color=#00C0FFFF> +{1}</color>", roleVo.level, roleVo.grade);
            _lvAttribute.UpdateValue(levelText);
        }
        else
        {
            _lvAttribute.UpdateValue(roleVo.level);
        }
        _hpAttribute.UpdateValue(roleVo.hp.value);
        _atkAttribute.UpdateValue(roleVo.dmg.value);
        _defMagAttribute.UpdateValue(roleVo.defMag.value);
        _defPhyAttribute.UpdateValue(roleVo.defPhy.value);
        _speedAttribute.UpdateValue(roleVo.speed.value);
        _spAttribute.UpdateValue(roleVo.sp.value);
    }

    protected override void Close(GameObject go = null)
    {
        // Closes by this view's own type, since the base Close targets the base view type.
        Game.ViewManager.CloseView<HeroMergeInfoView>();
        if (_closedCallback != null)
        {
            _closedCallback();
        }
    }

    protected override void ShowOKButton()
    {
        SetOKButtonAlpha(1, 0.3f);
    }
}
