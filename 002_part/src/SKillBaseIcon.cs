/*
 * Base skill icon: it shows a skill's sprite in the first child Image, or an empty-skill sprite
 * when the skill is null. A tap opens a vertical click tip that carries the current SkillVO. The
 * setter and the tip are virtual so that subclasses can replace them.
 */
using UnityEngine;
using UnityEngine.UI;

public class SKillBaseIcon : CustomComponent
{
    public Image skillIcon;

    public SkillVO _SkillVo;

    protected override void InitComponent() 
    {
        // The first child must carry an Image. This override does not call base.InitComponent.
        skillIcon = transform.GetChild(0).gameObject.GetComponent<Image>();
        UIEventTrigger.Get(gameObject).onClick = ShowTip;
    }

    public virtual void SetSkillIcon(SkillVO skillVo)
    {
        _SkillVo = skillVo;
        if (skillVo != null)
        {
            UIUtils.SetSprite(skillIcon, skillVo.icon);
        }
        else
        {
            UIUtils.SetSprite(skillIcon, "skill_empty", false);
        }
    }

    public override void Clean()
    {
        // Only the sprite is replaced; _SkillVo is left as it was, so a tap after Clean still
        // shows the old skill's tip.
        UIUtils.SetLucidSprite(skillIcon);
    }

    public virtual void ShowTip(GameObject go)
    {
        TipsManager.TipsData data = new TipsManager.TipsData();
        data.trigger = gameObject;
        data.data = _SkillVo;
        data.direction = TipsDirection.VERTICAL;
        data.isShowClickObjBG = true;
        data.clickBGName = "bg_click_tip_circle";
        Game.TipsManager.ShowTips<TipsClickView>(data);
    }
}
