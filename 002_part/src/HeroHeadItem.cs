/*
 * A hero portrait cell used in lists, mail attachments and award displays. InitComponent binds
 * image slots by fixed index, with the tenth (move type) optional, plus a value label and a
 * CanvasGroup. Three update methods fill the head, weapon, frame and star art from different
 * sources, and SetHeroHeadShowType chooses which single badge appears: stars, level, a value or
 * move type. The choose, cross and click setters mirror their flags into the bound HeroHeadVO, and
 * UpdateHeroHead reads them back when it redraws that record.
 */
using UnityEngine;
using UnityEngine.UI;
using textureFactory;

public class HeroHeadItem : CustomComponent
{
    public Image heroHeadImage;
    public Image weaponType;
    public Image chooseImage;
    public Image clickImage;
    public Image frameImage;
    public Image advanceImage;
    public Image starImage;
    public Image loveImage;
    public Image crossImage;
    public Image moveTypeImage;
    public CanvasGroup canvasGroup;
    public UIText valueText;

    private HeroHeadVO _heroHeadVO;
    private bool _isClick;
    private bool _isChoose;
    private bool _isCross;
    private bool _isAdvance;
    private bool _isInSlot;
    private bool _isShowStarOrValue = true;

    /// <summary>
    /// Badge kinds accepted by SetHeroHeadShowType; UpdateHeroHead defaults to the star badge.
    /// </summary>
    public const int SHOW_TYPE_STAR = 1;
    public const int SHOW_TYPE_LEVEL = 2;
    public const int SHOW_TYPE_VALUE = 3;
    public const int SHOW_TYPE_MOVE_TYPE = 4;

    /// <summary>
    /// Assigning here only swaps the record; nothing is redrawn until an update method runs.
    /// </summary>
    public HeroHeadVO heroHeadVO
    {
        get { return _heroHeadVO; }
        set { _heroHeadVO = value; }
    }

    /// <summary>
    /// Shows the click mark and rebinds the click sound: a clicked head gets the cancel sound and
    /// an unclicked one the normal click sound. clickImage must already be bound by Initialize.
    /// </summary>
    public bool isClick
    {
        get { return _isClick; }
        set
        {
            _isClick = value;
            if (_heroHeadVO != null)
            {
                _heroHeadVO.isClick = _isClick;
            }
            clickImage.gameObject.SetActive(_isClick);
            if (_isClick)
            {
                Game.SoundManager.Binder.BindGameObjectClickSound(gameObject, "audio_fd_button_cancel");
            }
            else
            {
                Game.SoundManager.Binder.BindGameObjectClickSound(gameObject, "ui_click");
            }
            
        }
    }

    /// <summary>
    /// Setting isCross to true afterwards hides the choose mark again, while _isChoose stays true.
    /// </summary>
    public bool isChoose
    {
        get { return _isChoose; }
        set
        {
            _isChoose = value;
            if (_heroHeadVO != null)
            {
                _heroHeadVO.isChoose = value;
            }
            chooseImage.gameObject.SetActive(_isChoose);
        }
    }

    /// <summary>
    /// Setting this to true also hides the choose mark, but setting it to false does not bring that
    /// mark back.
    /// </summary>
    public bool isCross
    {
        get { return _isCross; }
        set
        {
            _isCross = value;
            if (_heroHeadVO != null)
            {
                _heroHeadVO.isCross = _isCross;
            }
            crossImage.gameObject.SetActive(_isCross);
            if (value)
            {
                chooseImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only a flag; UpdateHeroHead overwrites it from grade and uses it to show or hide the advance
    /// mark.
    /// </summary>
    public bool isAdvance
    {
        get { return _isAdvance; }
        set { _isAdvance = value; }
    }

    public bool isInSlot
    {
        get { return _isInSlot; }
        private set { _isInSlot = value; }
    }

    /// <summary>
    /// Setting this to false hides the star and the value label; setting it to true changes
    /// nothing.
    /// </summary>
    public bool isShowStarOrValue
    {
        get { return _isShowStarOrValue; }
        set
        {
            // SetHeroHeadShowType does not read this flag, so any later update or sort-type change
            // shows the star or value again.
            _isShowStarOrValue = value;
            if (!_isShowStarOrValue)
            {
                starImage.gameObject.SetActive(false);
                valueText.gameObject.SetActive(false);
            }
        }
    }

    public int teamIndex { get; set; }

    protected override void InitComponent()
    {
        heroHeadImage = uiComponents.images[0];
        frameImage = uiComponents.images[1];
        weaponType = uiComponents.images[2];
        loveImage = uiComponents.images[3];
        chooseImage = uiComponents.images[4];
        clickImage = uiComponents.images[5];
        advanceImage = uiComponents.images[6];
        advanceImage.gameObject.SetActive(false);
        starImage = uiComponents.images[7];
        crossImage = uiComponents.images[8];
        // Prefabs with fewer than ten images have no move-type icon. moveTypeImage then stays
        // null, and each use of it checks for that.
        moveTypeImage = uiComponents.images.Length < 10? null: uiComponents.images[9];
        clickImage.gameObject.SetActive(false);
        valueText = uiComponents.texts[0] as UIText;
        canvasGroup = uiComponents.objs[0].GetComponent<CanvasGroup>();
    }

    public void UpdateHeroHead(HeroHeadVO heroHeadVO, int showType = SHOW_TYPE_STAR, int value = 0)
    {
        // A null record is still stored, and the method returns with the previous art left on
        // screen.
        _heroHeadVO = heroHeadVO;
        if (_heroHeadVO == null)
        {
            return;
        }

        SetHeroHeadShowType(showType, value);

        // A grade above 0 marks the hero as advanced and selects the _02 click sprite and the _1
        // star frame. For example, star 4 at grade 1 uses hero_box_star_4_1.
        if (heroHeadVO.grade > 0)
        {
            _isAdvance = true;
            UIUtils.SetSprite(clickImage, "icon_select_hero_02");
        }
        else
        {
            _isAdvance = false;
            UIUtils.SetSprite(clickImage, "icon_select_hero_01");
        }

        // The portrait loads through SpriteFactory here, whereas the mail and award paths use
        // UIUtils.
        SpriteFactory.SetSprite(heroHeadImage,heroHeadVO.headIcon);
        // A missing weapon icon is only logged, and the previous weapon sprite stays.
        if (string.IsNullOrEmpty(heroHeadVO.weaponIcon))
        {
            Log.Debug(string.Format("{0} weaponIcon is null", heroHeadVO.prototypeId));
        }
        else
        {
            UIUtils.SetOnceSprite(weaponType, heroHeadVO.weaponIcon);
        }

        if (heroHeadVO.grade > 0)
        {
            UIUtils.SetSprite(frameImage, "hero_box_star_" + heroHeadVO.star + "_1");
        }
        else
        {
            UIUtils.SetSprite(frameImage, "hero_box_star_" + heroHeadVO.star);
        }
        UIUtils.SetSprite(starImage, "star_level_" + heroHeadVO.star, () =>
        {
            starImage.SetNativeSize();
        });

        // isCross is applied after isChoose, so a crossed hero hides the choose mark even when the
        // record is marked as chosen.
        isChoose = heroHeadVO.isChoose;
        isCross = heroHeadVO.isCross;
        isClick = heroHeadVO.isClick;
        advanceImage.gameObject.SetActive(isAdvance);
        loveImage.gameObject.SetActive(heroHeadVO.locked);
        if (moveTypeImage != null)
        {
            UIUtils.SetSprite(moveTypeImage, "move_type_2_"+ heroHeadVO.armType);
        }
    }

    /// <summary>
    /// Maps a sort key to a badge. The star and move-type keys show their icons, each stat key
    /// shows that stat's value, and unknown keys show the level. Every key except star and move
    /// type reads the bound record, so one must be set first.
    /// </summary>
    public void SetShowTypeBySortType(string heroSortType)
    {
        switch (heroSortType)
        {
            case "HERO_SORT_TYPE_STAR":
                SetHeroHeadShowType(SHOW_TYPE_STAR);
                break;
            case "HERO_SORT_TYPE_TOTAL_VALUE":
                SetHeroHeadShowType(SHOW_TYPE_VALUE, heroHeadVO.totalValue);
                break;
            case "HERO_SORT_TYPE_HP":
                SetHeroHeadShowType(SHOW_TYPE_VALUE, heroHeadVO.hp.value);
                break;
            case "HERO_SORT_TYPE_ATK":
                SetHeroHeadShowType(SHOW_TYPE_VALUE, heroHeadVO.dmg.value);
                break;
            case "HERO_SORT_TYPE_SPEED":
                SetHeroHeadShowType(SHOW_TYPE_VALUE, heroHeadVO.speed.value);
                break;
            case "HERO_SORT_TYPE_DEF":
                SetHeroHeadShowType(SHOW_TYPE_VALUE, heroHeadVO.defPhy.value);
                break;
            case "HERO_SORT_TYPE_RES":
                SetHeroHeadShowType(SHOW_TYPE_VALUE, heroHeadVO.defMag.value);
                break;
            case "HERO_SORT_TYPE_MOVE_TYPE":
                SetHeroHeadShowType(SHOW_TYPE_MOVE_TYPE);
                break;
            default:
                SetHeroHeadShowType(SHOW_TYPE_LEVEL);
                break;

        }
    }

    /// <summary>
    /// The badge is always stars, and the flags stored on the record are ignored. Click, advance,
    /// lock and cross marks are hidden; a picked attachment shows the choose mark over a
    /// half-transparent cell.
    /// </summary>
    public void UpdateHeroHeadInMail(MailAwardVO mailAwardVO, int status = -1)
    {
        _heroHeadVO = mailAwardVO.heroHeadVO;
        if (_heroHeadVO == null)
        {
            return;
        }

        SetHeroHeadShowType(SHOW_TYPE_STAR);

        UIUtils.SetSprite(heroHeadImage, heroHeadVO.headIcon, true);
        if (string.IsNullOrEmpty(heroHeadVO.weaponIcon))
        {
            Log.Debug(string.Format("{0} weaponIcon is null", heroHeadVO.prototypeId));
        }
        else
        {
            UIUtils.SetOnceSprite(weaponType, heroHeadVO.weaponIcon);
        }

        if (heroHeadVO.grade > 0)
        {
            UIUtils.SetSprite(frameImage, "hero_box_star_" + heroHeadVO.star + "_1");
        }
        else
        {
            UIUtils.SetSprite(frameImage, "hero_box_star_" + heroHeadVO.star);
        }

        UIUtils.SetSprite(starImage, "star_level_" + heroHeadVO.star, () =>
        {
            starImage.SetNativeSize();
        });
        clickImage.gameObject.SetActive(false);
        advanceImage.gameObject.SetActive(false);
        loveImage.gameObject.SetActive(false);
        crossImage.gameObject.SetActive(false);
        if (status == GameConstant.MAIL_ATTACHMENT_PICKED)
        {
            chooseImage.gameObject.SetActive(true);
            canvasGroup.alpha = 0.5f;
        }
        else
        {
            chooseImage.gameObject.SetActive(false);
            canvasGroup.alpha = 1f;
        }
    }

    public void UpdateAwardHero(AwardVO awardVO)
    {
        // Builds a new record from the hero data for the award id, passing the amount cast to int.
        // If that yields null, the method stops before touching any image.
        Hero hero = DataHelper.GetHero(awardVO.id);
        HeroHeadVO heroVO = HeroHeadVO.TransformHero(hero, (int)awardVO.amount);
        _heroHeadVO = heroVO;
        if (_heroHeadVO == null)
        {
            return;
        }

        SetHeroHeadShowType(SHOW_TYPE_STAR);

        UIUtils.SetOnceSprite(heroHeadImage, heroVO.headIcon);
        UIUtils.SetOnceSprite(weaponType, heroVO.weaponIcon);
        if (heroVO.grade > 0)
        {
            UIUtils.SetSprite(frameImage, "hero_box_star_" + heroVO.star + "_1");
        }
        else
        {
            UIUtils.SetSprite(frameImage, "hero_box_star_" + heroVO.star);
        }
        UIUtils.SetSprite(starImage, "star_level_" + heroVO.star, () =>
        {
            starImage.SetNativeSize();
        });
        // Marks are hidden directly rather than through the flag setters, so the record's flags
        // stay as TransformHero set them.
        clickImage.gameObject.SetActive(false);
        advanceImage.gameObject.SetActive(false);
        loveImage.gameObject.SetActive(false);
        crossImage.gameObject.SetActive(false);
        chooseImage.gameObject.SetActive(false);


    }

    /// <summary>
    /// Hides every badge first, so at most one is visible afterwards. Level reads _heroHeadVO, so a
    /// record must be bound. Value wraps the number in a colour tag, so 1520 becomes
    /// &lt;color=#9ae8ffff&gt;1520&lt;/color&gt;.
    /// </summary>
    private void SetHeroHeadShowType(int showType, int value = 0)
    {
        starImage.gameObject.SetActive(false);
        valueText.gameObject.SetActive(false);
        if (moveTypeImage != null)
        {
            moveTypeImage.gameObject.SetActive(false);
        }

        switch (showType)
        {
            case SHOW_TYPE_STAR:
                starImage.gameObject.SetActive(true);
                break;
            case SHOW_TYPE_LEVEL:
                valueText.text = "Lv." + _heroHeadVO.level;
                valueText.gameObject.SetActive(true);
                break;
            case SHOW_TYPE_VALUE:
                valueText.text = string.Format("<color=#9ae8ffff>{0}</color>", value);
                valueText.gameObject.SetActive(true);
                break;
            case SHOW_TYPE_MOVE_TYPE:
                if (moveTypeImage != null)
                {
                    moveTypeImage.gameObject.SetActive(true);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Only the head and weapon images are blanked; the frame, star and marks keep their sprites.
    /// </summary>
    public override void Clean()
    {
        UIUtils.SetLucidSprite(heroHeadImage);
        UIUtils.SetLucidSprite(weaponType);
    }
}
