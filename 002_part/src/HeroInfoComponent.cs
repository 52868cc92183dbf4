using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info panel of the hero screen for the hero last picked: portrait, name, level, stars, weapon
/// and the five stats. Without a hero (null) only the empty frame is left.
/// uiComponents: texts[0] name, texts[1] level, images[0] portrait, images[1] stars,
/// images[2] weapon, objs[0] info content (hidden without a hero), objs[1..5] stat items
/// (AttributeItem: hp, attack, speed, defence, resistance).
/// </summary>
public class HeroInfoComponent : CustomComponent
{
    public FigureVO figureDetailVo;

    private UIText _nameText;
    private UIText _levelText;
    private Image _heroImage;
    private Image _starImage;
    private Image _weaponImage;
    private GameObject _content;
    private AttributeItem _hpItem;
    private AttributeItem _atkItem;
    private AttributeItem _spdItem;
    private AttributeItem _defItem;
    private AttributeItem _resItem;

    protected override void InitComponent()
    {
        base.InitComponent();
        _nameText = uiComponents.texts[0] as UIText;
        _levelText = uiComponents.texts[1] as UIText;
        _heroImage = uiComponents.images[0];
        _starImage = uiComponents.images[1];
        _weaponImage = uiComponents.images[2];
        _content = uiComponents.objs[0];
        _hpItem = AddAttributeItem(uiComponents.objs[1]);
        _atkItem = AddAttributeItem(uiComponents.objs[2]);
        _spdItem = AddAttributeItem(uiComponents.objs[3]);
        _defItem = AddAttributeItem(uiComponents.objs[4]);
        _resItem = AddAttributeItem(uiComponents.objs[5]);
    }

    private static AttributeItem AddAttributeItem(GameObject go)
    {
        AttributeItem item = go.AddComponent<AttributeItem>();
        item.Initialize();
        return item;
    }

    public void RefreshHeroInfo(FigureVO figureVO)
    {
        figureDetailVo = figureVO;
        _content.SetActive(figureVO != null);
        if (figureVO == null)
        {
            Clean();
            return;
        }
        _nameText.text = figureVO.name;
        _levelText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_07", figureVO.level);
        UIUtils.SetOnceSprite(_heroImage, figureVO.tachie);
        UIUtils.SetSprite(_starImage, "star_level_" + figureVO.star, () => _starImage.SetNativeSize());
        UIUtils.SetOnceSprite(_weaponImage, figureVO.weaponIcon);
        _hpItem.UpdateAttributeItem(figureVO.hp);
        _atkItem.UpdateAttributeItem(figureVO.dmg);
        _spdItem.UpdateAttributeItem(figureVO.speed);
        _defItem.UpdateAttributeItem(figureVO.defPhy);
        _resItem.UpdateAttributeItem(figureVO.defMag);
    }

    public override void Clean()
    {
        UIUtils.SetLucidSprite(_heroImage);
        UIUtils.SetLucidSprite(_weaponImage);
    }
}
