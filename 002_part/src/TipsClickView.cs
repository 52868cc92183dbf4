using System;
using UnityEngine;

/// <summary>
/// Tooltip shown by TipsManager next to a tapped widget: a title line and a description.
/// data is the TipsManager.TipsData; its payload may be a Tuple&lt;string,string&gt; (title, text),
/// a plain string, an AttributeVO, a SkillVO, a RoleWeapon or a RoleArm.
/// uiComponents: texts[0] title, texts[1] description, objs[0] title row (hidden without a title).
/// </summary>
public class TipsClickView : BaseView
{
    public const string UI_RES_NAME = "TipsClickPanel";

    private UIText _titleText;
    private UIText _contentText;
    private GameObject _titleObj;

    public override void Init()
    {
        base.Init();
        _titleText = uiComponents.texts[0] as UIText;
        _contentText = uiComponents.texts[1] as UIText;
        _titleObj = uiComponents.objs[0];
    }

    public override void OnEnter()
    {
        base.OnEnter();
        object payload = ((TipsManager.TipsData)data).data;
        string title = null;
        string content = null;

        if (payload is Tuple<string, string>)
        {
            var pair = (Tuple<string, string>)payload;
            title = pair.First;
            content = pair.Second;
        }
        else if (payload is string)
        {
            content = (string)payload;
        }
        else if (payload is AttributeVO)
        {
            RoleAttribute attribute = DataHelper.GetRoleAttribute(((AttributeVO)payload).type);
            title = attribute.name;
            content = attribute.description;
        }
        else if (payload is SkillVO)
        {
            SkillVO skill = (SkillVO)payload;
            title = skill.name;
            content = SkillDetailVO.Initialize(skill.id).des;
        }
        else if (payload is RoleWeapon)
        {
            title = Game.LOC_TEXT("TIPS_CLICK_VIEW_01");
            content = Game.LOC_TEXT("TIPS_CLICK_VIEW_02", ((RoleWeapon)payload).attackRange);
        }
        else if (payload is RoleArm)
        {
            title = Game.LOC_TEXT("TIPS_CLICK_VIEW_03");
            content = Game.LOC_TEXT("TIPS_CLICK_VIEW_04", ((RoleArm)payload).moveRange);
        }

        // A skill slot without a skill, or a row without text, shows the "no description" line.
        if (string.IsNullOrEmpty(content))
        {
            content = Game.LOC_TEXT("TIPS_CLICK_VIEW_07");
        }
        _titleObj.SetActive(!string.IsNullOrEmpty(title));
        _titleText.text = title;
        _contentText.text = content;
    }
}
