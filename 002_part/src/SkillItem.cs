/*
 * A row that shows a skill icon and a name. Tapping the row opens a vertical tip for the SkillVO
 * last passed to UpdateSkillItem. InitComponent disables any event trigger on the icon and puts
 * the tip handler on the row instead.
 */
using UnityEngine;

public class SkillItem : CustomComponent
{
    public SkillIcon skillIcon;

    public UIText skillNameText;

    public UnityEngine.UI.Image itemBG;

    public SkillVO skillVO;

    protected override void InitComponent()
    {
        skillIcon = uiComponents.objs[0].AddComponent<SkillIcon>();
        skillIcon.Initialize();
        skillNameText = uiComponents.texts[0] as UIText;
        itemBG = uiComponents.images[0];

        // The icon's trigger, if it has one, is turned off, so the row's trigger installed next is
        // the tap handler for this item.
        UIEventTrigger et = skillIcon.GetComponent<UIEventTrigger>();
        if (et != null)
            et.enabled = false;
        UIEventTrigger.Get(this).onClick  = ShowTip;
    }

    public void SetSkillItemType(int type)
    {
        skillIcon.SetSkillType(type);
        // The type badge is set and then hidden; the type is used instead to choose the row
        // background, for example "bg_skill_item_3" for type 3.
        skillIcon.skillTypeIcon.gameObject.SetActive(false);
        UIUtils.SetSprite(itemBG, "bg_skill_item_" + type, false);
    }

    public void UpdateSkillItem(SkillVO vo)
    {
        skillVO = vo;
        if (vo != null)
        {
            skillNameText.text = vo.name;
        }
        else
        {
            // A null skill shows "--", and SetSkillIcon then shows the empty-skill sprite.
            skillNameText.text = "--";
        }
        skillIcon.SetSkillIcon(vo);
    }

    private void ShowTip(GameObject go)
    {
        // Unlike the base icon's tip, no clickBGName is set here.
        TipsManager.TipsData data = new TipsManager.TipsData();
        data.trigger = gameObject;
        data.data = skillVO;
        data.direction = TipsDirection.VERTICAL;
        data.isShowClickObjBG = true;
        Game.TipsManager.ShowTips<TipsClickView>(data);
    }  
}
