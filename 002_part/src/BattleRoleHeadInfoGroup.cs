/*
 * Fills a battle-screen preview panel for one unit. InitComponent binds text, image, button and
 * slider references by fixed index from uiComponents and attaches AttributeItem and SKillBaseIcon
 * components to objs 0–10. ShowRoleInfo stores a RoleVO and refreshes every widget from it in one
 * pass. The check button's click handler reads the stored _roleVo when clicked, so ShowRoleInfo
 * must run before any click. Clean resets the three sprites and Unload releases the attribute
 * items and the head image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// 战斗界面，角色预览
public class BattleRoleHeadInfoGroup : CustomComponent
{
    #region 组件定义

    private Button _checkBtn;

    // 角色名称
    private Text _nameText;

    // 属性
    private Text _levelText;
    private Text _expAmountText;
    private Image _weaponImg;
    private Image _headImg;
    private Image _starBackgroundImg;

    // 技能图标
    private SKillBaseIcon _weaponSkillIcon;
    private SKillBaseIcon _ultSkillIcon;
    private SKillBaseIcon _stuntSkillIcon;
    private SKillBaseIcon _aSkillIcon;
    private SKillBaseIcon _bSkillIcon;
    private SKillBaseIcon _cSkillIcon;
    private SKillBaseIcon _sSkillIcon;
    private GameObject _skillGroup;

    // 属性表组件
    private Slider _expSlider;
    private Slider _hpSlider;

    private AttributeItem _atkAttributeGroup;
    private AttributeItem _speedAttributeGroup;
    private AttributeItem _defPhyAttributeGroup;
    private AttributeItem _defMagAttributeGroup;

    #endregion

    /// <summary>
    /// 组件初始化
    /// </summary>
    protected override void InitComponent()
    {
        // The indices are fixed slots in the prefab's uiComponents lists (texts 0–2, images 0–2,
        // sliders 0–1), so reordering those lists changes which widget each field points to.
        _nameText = uiComponents.texts[0];

        _levelText = uiComponents.texts[1];
        _expAmountText = uiComponents.texts[2];
        _weaponImg = uiComponents.images[0];
        _headImg = uiComponents.images[1];
        _starBackgroundImg = uiComponents.images[2];
        _checkBtn = uiComponents.buttons[0];

        _expSlider = uiComponents.sliders[0];
        _hpSlider = uiComponents.sliders[1];

        // objs 0–3 get stat items and objs 4–10 get skill icons; each new component is added and
        // initialized here, so the objs order must match these fields.
        _atkAttributeGroup = uiComponents.objs[0].AddComponent<AttributeItem>();
        _atkAttributeGroup.Initialize();
        _speedAttributeGroup = uiComponents.objs[1].AddComponent<AttributeItem>();
        _speedAttributeGroup.Initialize();
        _defPhyAttributeGroup = uiComponents.objs[2].AddComponent<AttributeItem>();
        _defPhyAttributeGroup.Initialize();
        _defMagAttributeGroup = uiComponents.objs[3].AddComponent<AttributeItem>();
        _defMagAttributeGroup.Initialize();

        _weaponSkillIcon = uiComponents.objs[4].AddComponent<SKillBaseIcon>();
        _weaponSkillIcon.Initialize();
        _ultSkillIcon = uiComponents.objs[5].AddComponent<SKillBaseIcon>();
        _ultSkillIcon.Initialize();
        _stuntSkillIcon = uiComponents.objs[6].AddComponent<SKillBaseIcon>();
        _stuntSkillIcon.Initialize();
        _aSkillIcon = uiComponents.objs[7].AddComponent<SKillBaseIcon>();
        _aSkillIcon.Initialize();
        _bSkillIcon = uiComponents.objs[8].AddComponent<SKillBaseIcon>();
        _bSkillIcon.Initialize();
        _cSkillIcon = uiComponents.objs[9].AddComponent<SKillBaseIcon>();
        _cSkillIcon.Initialize();
        _sSkillIcon = uiComponents.objs[10].AddComponent<SKillBaseIcon>();
        _sSkillIcon.Initialize();

        // Does nothing while GameData.GuideEnable is true. The tuple's second item is 1 when the
        // unit is on the attack team and 0 for any other team type, and it is built from whichever
        // RoleVO was last passed to ShowRoleInfo.
        UIEventTrigger.Get(_checkBtn).onClick = delegate (GameObject go)
        {
            if (GameData.GuideEnable) return;
            var vo = _roleVo.teamType != CombatConstant.COMBAT_TEAM_TYPE_ATTACK
                ? new Tuple<FigureVO, int>(_roleVo, 0)
                : new Tuple<FigureVO, int>(_roleVo, 1);

            Game.ViewManager.OpenHeroDetailView(vo);
        };
    }

    /// <summary>
    /// Set only by ShowRoleInfo and read by every Update method and by the click handler.
    /// </summary>
    RoleVO _roleVo;
    string _currentRoleId = string.Empty;

    /// <summary>
    /// 设置角色信息
    /// </summary>
    /// <param name="roleVo">角色数据对象</param>
    public void ShowRoleInfo(RoleVO roleVo)
    {
        // Stored first because every Update call below reads this field rather than taking the
        // object as an argument.
        _roleVo = roleVo;

        UpdateNameText();
        UpdateHeadImage();
        UpdateStarBackgroundImg();
        UpdateLevelText();
        UpdateExpText();

        UpdateExpProgressbar();
        UpdateHpProgressbar();

        UpdateAtkText();
        UpdateSpeed();
        UpdateDefMagText();
        UpdateDefPhyText();
        UpdateWeaponImage();

        UpdateSkillIcons();
    }

    private void UpdateLevelText()
    {
        // Localized prefix, one space, then the level, e.g. level 12 gives prefix + " 12".
        _levelText.text = Game.LOC_TEXT("BATTLE_TEXT_03") + " " + _roleVo.level;
    }

    private void UpdateHeadImage()
    {
        // Sprite name is the head icon plus "_battle", e.g. "hero01" becomes "hero01_battle".
        UIUtils.SetSprite(_headImg, _roleVo.headIcon + "_battle", true);
    }

    private void UpdateStarBackgroundImg()
    {
        // Star count picks the background, e.g. star 3 loads "name_a_bg_star_3".
        UIUtils.SetSprite(_starBackgroundImg, "name_a_bg_star_" + _roleVo.star, false);
    }

    private void UpdateExpText()
    {
        _expAmountText.text = _roleVo.exp.ToString();
    }

    private void UpdateExpProgressbar()
    {
        // The max is set before the value because a Unity Slider clamps value to its current
        // range, and the old max could cut off the new exp.
        _expSlider.maxValue = _roleVo.nextExp;
        _expSlider.value = _roleVo.exp;
    }

    private void UpdateHpProgressbar()
    {
        _hpSlider.maxValue = _roleVo.hp.maxValue;
        // The bar is clamped to [0, max]: -5 shows 0, and 120 with max 100 shows 100, while the
        // label below still prints the raw "120/100".
        _hpSlider.value = _roleVo.hp.value >= 0 ?
            (_roleVo.hp.value >= _roleVo.hp.maxValue ? _roleVo.hp.maxValue : _roleVo.hp.value) : 0;

        // Takes the first Text found in the slider's hierarchy, so the HP label must be the first
        // Text under it.
        var hpLabel = _hpSlider.transform.GetComponentInChildren<Text>();
        hpLabel.text = _roleVo.hp.value + "/" + _roleVo.hp.maxValue;
    }

    /// <summary>
    /// 更新攻击力
    /// </summary>
    private void UpdateAtkText()
    {
        _atkAttributeGroup.UpdateAttributeItem(_roleVo.dmg);
    }

    /// <summary>
    /// 更新速度
    /// </summary>
    private void UpdateSpeed()
    {
        _speedAttributeGroup.UpdateAttributeItem(_roleVo.speed);
    }

    /// <summary>
    /// 更新物理防御
    /// </summary>
    private void UpdateDefPhyText()
    {
        _defPhyAttributeGroup.UpdateAttributeItem(_roleVo.defPhy);
    }

    /// <summary>
    /// 更新魔法防御
    /// </summary>
    private void UpdateDefMagText()
    {
        _defMagAttributeGroup.UpdateAttributeItem(_roleVo.defMag);
    }

    /// <summary>
    /// 更新角色名称
    /// </summary>
    private void UpdateNameText()
    {
        _nameText.text = _roleVo.name;
    }

    /// <summary>
    /// 更新专武图片
    /// </summary>
    private void UpdateWeaponImage()
    {
        UIUtils.SetOnceSprite(_weaponImg, _roleVo.weaponIcon);
    }

    /// <summary>
    /// 设置技能图标
    /// </summary>
    private void UpdateSkillIcons()
    {
        // Find returns the first skill of each type or null when none matches, so a duplicate type
        // shows only its first entry.
        var skills = _roleVo.SkillVos;

        _weaponSkillIcon.SetSkillIcon(skills.Find(vo => vo.type == CombatConstant.SKILL_TYPE_WEAPON));
        _ultSkillIcon.SetSkillIcon(skills.Find(vo => vo.type == CombatConstant.SKILL_TYPE_ULT));
        _stuntSkillIcon.SetSkillIcon(skills.Find(vo => vo.type == CombatConstant.SKILL_TYPE_STUNT));
        _aSkillIcon.SetSkillIcon(skills.Find(vo => vo.type == CombatConstant.SKILL_TYPE_PASSIVE));
        _bSkillIcon.SetSkillIcon(skills.Find(vo => vo.type == CombatConstant.SKILL_TYPE_PASSIVE_B));
        _cSkillIcon.SetSkillIcon(skills.Find(vo => vo.type == CombatConstant.SKILL_TYPE_PASSIVE_C));
        _sSkillIcon.SetSkillIcon(skills.Find(vo => vo.type == CombatConstant.SKILL_TYPE_SPECIALITY));
    }

    public override void Clean()
    {
        base.Clean();

        // Only the three sprites are reset here; the skill icons and texts keep their last values
        // until the next ShowRoleInfo.
        UIUtils.SetLucidSprite(_headImg);
        UIUtils.SetLucidSprite(_weaponImg);
        UIUtils.SetLucidSprite(_starBackgroundImg);
    }

    public override void Unload()
    {
        // Only the four attribute items are unloaded here. The head image reference is dropped
        // afterwards, so no method that touches _headImg may run after Unload.
        base.Unload();

        _atkAttributeGroup.Unload();
        _speedAttributeGroup.Unload();
        _defPhyAttributeGroup.Unload();
        _defMagAttributeGroup.Unload();

        _headImg.sprite = null;
        _headImg = null;
    }
}
