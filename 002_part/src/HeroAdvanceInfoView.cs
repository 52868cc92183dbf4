/*
 * Reuses the level-up attribute panel for hero advancement. It loads its own particle prefab and
 * closes its own view type, while data handling and the staggered attribute animation come
 * unchanged from the base class.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Description:英雄进阶属性变化界面
/// </summary>
public class HeroAdvanceInfoView : HeroLevelUpedAttributeInfoView
{
    public new const string UI_RES_NAME = "HeroAdvanceInfoPanel";

    protected override void ShowEffect()
    {
        PrefabUtils.GetGameObjectAsync("HeroAdvanceInfoPanel_Particle", effect =>
         {
             UIUtils.SetTransformLayer(effect, "FrontUI", true);
             effect.transform.SetParent(_effectBox.transform, false);
         });
    }

    protected override void Close(GameObject go = null)
    {
        // Closes by this view's own type, since the base Close targets the base view type.
        Game.ViewManager.CloseView<HeroAdvanceInfoView>();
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
