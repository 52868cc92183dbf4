/*
 * Fills one role row in a battle preview: head, star background, name, weapon icon, two HP bars,
 * damage text, an up or down tip icon and cooldown points. UpdateInfo, UpdateBattleBeginInfo and
 * UpdateMSInfo store the role and result and differ only in how the HP bars are drawn.
 * UpdateHpProgressbar then animates live HP changes for the stored role through a single tweener,
 * which a rebuild or Unload kills.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class RoleDPSInfo : CustomComponent
{
    private UIText _nameText;
    private UIText _dpsText;
    private Image _headImage;
    private Image _starBackground;
    private Image _weaponImg;
    private Image _dpsTipImg;


    private Progressbar _aSlider;
    private Progressbar _bSlider;

    private RoleVO _roleVo;
    private RoleAttackResultVO _resultVo;
    //部队预览的CD数显示
    private GameObject _cdBackPoints;
    private GameObject _cdFrontPoints;

    private DG.Tweening.Tweener _tweener;

    public RoleDPSInfo() : base()
    { }

    protected override void InitComponent()
    {
        _nameText = uiComponents.texts[0] as UIText;
        _dpsText = uiComponents.texts[1] as UIText;
        _headImage = uiComponents.images[0];
        _starBackground = uiComponents.images[1];
        _weaponImg = uiComponents.images[2];
        _dpsTipImg = uiComponents.images[3];
        // Progressbar is added at runtime to each slider object and initialized before first use.
        _aSlider = uiComponents.sliders[0].gameObject.AddComponent<Progressbar>();
        _aSlider.Initialize();
        _bSlider = uiComponents.sliders[1].gameObject.AddComponent<Progressbar>();
        _bSlider.Initialize();
        _cdBackPoints = uiComponents.objs[0];
        _cdFrontPoints = uiComponents.objs[1];
    }
    public void UpdateInfo(RoleVO roleVo, RoleAttackResultVO resultVo)
    {
        _roleVo = roleVo;
        _resultVo = resultVo;

        UpdateHeadImage(roleVo.headIcon);
        UpdateStarBackgroundImg();
        UpdateNameText(roleVo.name);
        UpdateWeaponImage(roleVo.weaponIcon);
        // Here _bSlider shows the current HP and _aSlider the predicted end value with a "current
        // → end" label.
        UpdateHpProgressBar(roleVo.hp.value, resultVo.hp, roleVo.hp.maxValue);

        UpdateAtkText(roleVo.teamType, resultVo.ultDmg, resultVo.showDmg, resultVo.attackCount, resultVo.attackEffect);
        UpdateTipImgSprite(resultVo.attackUp);
        UpdateCD(roleVo);
    }

    public void UpdateBattleBeginInfo(RoleVO roleVo, RoleAttackResultVO resultVo)
    {
        _roleVo = roleVo;
        _resultVo = resultVo;

        UpdateHeadImage(roleVo.headIcon);
        UpdateStarBackgroundImg();
        UpdateNameText(roleVo.name);
        UpdateWeaponImage(roleVo.weaponIcon);
        // Only _aSlider is updated, to the current HP over the maximum; _bSlider keeps whatever it
        // showed before.
        UpdateHpProgressBar();
        UpdateAtkText(roleVo.teamType, resultVo.ultDmg, resultVo.showDmg, resultVo.attackCount, resultVo.attackEffect);
        UpdateTipImgSprite(resultVo.attackUp);
        UpdateCD(roleVo);
    }


    public void UpdateMSInfo(RoleVO roleVo, RoleAttackResultVO resultVo)
    {
        _roleVo = roleVo;
        _resultVo = resultVo;

        UpdateHeadImage(roleVo.headIcon);
        UpdateStarBackgroundImg();
        UpdateNameText(roleVo.name);
        UpdateWeaponImage(roleVo.weaponIcon);
        // The bars are swapped compared with UpdateInfo: _aSlider shows the current HP and
        // _bSlider the end value.
        UpdateMSHpProgressBar(roleVo.hp.value, resultVo.hp, roleVo.hp.maxValue);
        UpdateAtkText(roleVo.teamType, resultVo.ultDmg, resultVo.showDmg, resultVo.attackCount, resultVo.attackEffect);
        UpdateTipImgSprite(resultVo.attackUp);
        UpdateCD(roleVo);
    }

    private void UpdateHeadImage(string source)
    {
        UIUtils.SetOnceSprite(_headImage, source + "_battle");
    }

    private void UpdateStarBackgroundImg()
    {
        UIUtils.SetSprite(_starBackground, "name_a_bg_star_" + _roleVo.star);
    }

    private void UpdateNameText(string value)
    {
        _nameText.text = value;
    }

    private void UpdateCD(RoleVO roleVo)
    {
        // A negative maxCd hides the cooldown display entirely.
        if (roleVo.maxCd < 0)
        {
            _cdBackPoints.gameObject.SetActive(false);
            _cdFrontPoints.gameObject.SetActive(false);
        }
        else
        {
            _cdBackPoints.gameObject.SetActive(true);
            _cdFrontPoints.gameObject.SetActive(true);
            // Each container needs at least five children, and no more than five points can show;
            // with maxCd 3 and cd 1, back points 0 to 2 and front points 0 and 1 are active.
            for (int i = 0; i < 5; i++)
            {
                var trans = _cdBackPoints.transform.GetChild(i);
                trans.gameObject.SetActive(i < roleVo.maxCd);
                var transFront = _cdFrontPoints.transform.GetChild(i);
                transFront.gameObject.SetActive(i < roleVo.maxCd - roleVo.cd);
            }
        }
    }

    private void UpdateHpProgressBar(int currentValue, int endValue, int maxValue)
    {
        _bSlider.UpdateValue(currentValue, maxValue);
        _aSlider.UpdateValue(endValue, maxValue);
        _aSlider.UpdateText(currentValue + " → " + endValue);
    }

    private void UpdateMSHpProgressBar(int currentValue, int endValue, int maxValue)
    {
        _aSlider.UpdateValue(currentValue, maxValue);
        _aSlider.UpdateText(currentValue + " → " + endValue);
        _bSlider.UpdateValue(endValue, maxValue);
    }

    private void UpdateHpProgressBar()
    {
        if (_tweener != null)
        {
            _tweener.Kill();
            _tweener = null;
        }
        _aSlider.UpdateValue(_roleVo.hp.value, _roleVo.hp.maxValue);
        _aSlider.UpdateText(_roleVo.hp.value, _roleVo.hp.maxValue);
    }

    public void UpdateHpProgressbar(string id, int value)
    {
        // Changes for any other role id are ignored.
        if (id != _roleVo.id)
            return;
        var hp = _roleVo.hp.value;
        var maxhp = _roleVo.hp.maxValue;
        // The model value changes at once; only the bar animates toward it.
        _roleVo.hp.value += value;
        // Keeps the displayed change inside 0 to the maximum: with hp 80 of 100, +30 gives
        // interval 20 and a tween to 100; with hp 10, -25 gives -10 and a tween to 0.
        var interval = value > 0 ? (hp + value >= maxhp ? maxhp - hp : value) : Mathf.Abs(value) > hp ? -hp : value;
        // The tweener is kept so UpdateHpProgressBar can kill it; a tween still running from an
        // earlier call is killed first.
        if (_tweener != null)
        {
            _tweener.Kill();
        }
        // Tweens the captured local hp over 0.5 seconds, updating the bar value and label on each
        // step.
        _tweener = DOTween.To(() =>
        {
            return hp;
        }, x =>
        {
            hp = x;
            _aSlider.UpdateValue(hp);
            _aSlider.UpdateText(hp, maxhp);
        }, hp + interval, 0.5f);
    }

    private void UpdateAtkText(int teamType, int ultDmg, string atk, int count, int attackEffect)
    {
        // Picks one of four fixed style names from the team type and whether attackEffect is at
        // most zero.
        _dpsText.StyleName = teamType == CombatConstant.COMBAT_TEAM_TYPE_ATTACK ? (attackEffect <= 0 ? "1_60_C001_4_C015" : "1_28_C001_4_C002") : (attackEffect <= 0 ? "1_60_C001_4_C011" : "1_60_C001_4_C002");
        if (ultDmg > 0)
        {
            // Rich-text tags shrink the separators; with ultDmg 50, atk "120" and count 3 the text
            // reads 50 + 120 x 3, with " + " and " x 3" at size 32. A count of 1 or less drops the
            // multiplier.
            _dpsText.text = count <= 1 ? ultDmg + "<size=32>" + " + " + "</size>" + atk : ultDmg + "<size=32>" + " + " + "</size>" + atk + "<size=32>" + " x " + count + "</size>";
        }
        else
        {
            _dpsText.text = count <= 1 ? atk : atk + "<size=32>" + " x " + count + "</size>";
        }
    }

    private void UpdateTipImgSprite(int attackUp)
    {
        // Zero means no change, so the image is cleared through SetLucidSprite; a positive value
        // picks the up icon, a negative one the down icon.
        if (attackUp == 0)
        {
            UIUtils.SetLucidSprite(_dpsTipImg);
        }
        else
        {
            UIUtils.SetOnceSprite(_dpsTipImg, attackUp > 0 ? "icon_dps_up_1" : "icon_dps_down_1");
        }
    }

    private void UpdateWeaponImage(string weaponImgName)
    {
        UIUtils.SetOnceSprite(_weaponImg, weaponImgName);
    }


    /// <summary>
    /// Clears the sprites so a reused row shows no stale icons; Unload also kills the tween and
    /// drops references, after which the row cannot be updated.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        UIUtils.SetLucidSprite(_headImage);
        UIUtils.SetLucidSprite(_starBackground);
        UIUtils.SetLucidSprite(_weaponImg);
        UIUtils.SetLucidSprite(_dpsTipImg);
    }

    public override void Unload()
    {
        base.Unload();
        if (_tweener != null)
        {
            _tweener.Kill();
            _tweener = null;
        }
        _headImage.sprite = null;
        _starBackground.sprite = null;
        _weaponImg.sprite = null;
        _dpsTipImg.sprite = null;
        _headImage = null;
        _starBackground = null;
        _weaponImg = null;
        _dpsTipImg = null;
        _aSlider = null;
        _bSlider = null;
        _nameText = null;
        _dpsText = null;
    }

}
