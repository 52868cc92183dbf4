using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A place for one hero head (team slots, the hero tabs' selected hero): shows the head or an
/// empty frame, and a highlight while the slot is picked. The slot's root carries a UIButton.
/// uiComponents: objs[0] hero head (HeroHeadItem), images[0] empty frame, images[1] highlight.
/// </summary>
public class HeroHeadSlot : CustomComponent
{
    public HeroHeadItem heroHeadItem;

    /// <summary>
    /// Team slot number (1..5); set by the owner of the slot row.
    /// </summary>
    public int slotSn;

    private Image _emptyImage;
    private Image _clickImage;
    private bool _isEmpty = true;
    private bool _isClick;

    public bool isEmpty
    {
        get { return _isEmpty; }
    }

    public bool isClick
    {
        get { return _isClick; }
        set
        {
            _isClick = value;
            _clickImage.gameObject.SetActive(value);
        }
    }

    protected override void InitComponent()
    {
        base.InitComponent();
        heroHeadItem = uiComponents.objs[0].AddComponent<HeroHeadItem>();
        heroHeadItem.Initialize();
        _emptyImage = uiComponents.images[0];
        _clickImage = uiComponents.images[1];
        _clickImage.gameObject.SetActive(false);
        Empty();
    }

    /// <summary>
    /// state is the head's show type (HEROHEAD_STATE, HeroHeadItem.SHOW_TYPE_*); a null hero
    /// empties the slot.
    /// </summary>
    public void RefreshHeroHeadItem(HeroHeadVO heroHeadVO, int state, int value)
    {
        if (heroHeadVO == null)
        {
            Empty();
            return;
        }
        _isEmpty = false;
        heroHeadItem.gameObject.SetActive(true);
        _emptyImage.gameObject.SetActive(false);
        heroHeadItem.UpdateHeroHead(heroHeadVO, state, value);
    }

    public void Empty()
    {
        _isEmpty = true;
        heroHeadItem.heroHeadVO = null;
        heroHeadItem.Clean();
        heroHeadItem.gameObject.SetActive(false);
        _emptyImage.gameObject.SetActive(true);
    }
}
