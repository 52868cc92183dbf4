/*
 * Shows a hero's attributes before and after a level change and animates the seven attribute rows
 * one after another. OnEnter loads a particle effect into the effect box. RefreshData then reads a
 * Tuple of the hero's FigureVO, the change VO and an auto-close flag from data, fills in the
 * before and after values, and starts a coroutine on Game.Mono that reveals each row, fades in the
 * OK button and, if the flag is set, closes after a delay. OnExit stops that coroutine and removes
 * the loaded effects. Subclasses change the effect, the level row text and which view type Close
 * shuts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SRF;

/// <summary>
/// Description:英雄升级后属性变化界面
/// </summary>
public class HeroLevelUpedAttributeInfoView : BaseView
{
    public const string UI_RES_NAME = "HeroLevelUpedInfoPanel";

    private UIButton _okBtn;
    private CanvasGroup _okBtnCanvas;

    protected Image _heroImage;
    protected RoleAttributeChangeItem _lvAttribute;
    protected RoleAttributeChangeItem _hpAttribute;
    protected RoleAttributeChangeItem _atkAttribute;
    protected RoleAttributeChangeItem _defPhyAttribute;
    protected RoleAttributeChangeItem _defMagAttribute;
    protected RoleAttributeChangeItem _speedAttribute;
    protected RoleAttributeChangeItem _spAttribute;
    protected FigureVO _roleVO;
    protected HeroAttributeValueChangedVO _actionVo;
    /// <summary>
    /// Delay in seconds between row animations; the first row also waits _moveTime on top of it.
    /// </summary>
    public float _timeSpan = .484f;
    public float _moveTime = .1f;

    /// <summary>
    /// Invoked after Close if it is set; the subclasses' Close overrides invoke the same field.
    /// </summary>
    protected Action _closedCallback;
    private bool _autoClose;
    private Coroutine _coroutine;

    protected GameObject _effectBox;

    public override void Init()
    {
        base.Init();
        dispose = true;
        _heroImage = uiComponents.images[0];

        _okBtn = uiComponents.buttons[0] as UIButton;

        // objs[0] to objs[6] are the seven attribute rows, and objs[8] holds the spawned particle
        // effects.
        _effectBox = uiComponents.objs[8];

        _okBtn.buttonText.text = Game.LOC_TEXT("BTN_01");
        _lvAttribute = uiComponents.objs[0].AddComponent<RoleAttributeChangeItem>();
        _lvAttribute.Initialize();

        _hpAttribute = uiComponents.objs[1].AddComponent<RoleAttributeChangeItem>();
        _hpAttribute.Initialize();

        _atkAttribute = uiComponents.objs[2].AddComponent<RoleAttributeChangeItem>();
        _atkAttribute.Initialize();

        _speedAttribute = uiComponents.objs[3].AddComponent<RoleAttributeChangeItem>();
        _speedAttribute.Initialize();

        _defPhyAttribute = uiComponents.objs[4].AddComponent<RoleAttributeChangeItem>();
        _defPhyAttribute.Initialize();

        _defMagAttribute = uiComponents.objs[5].AddComponent<RoleAttributeChangeItem>();
        _defMagAttribute.Initialize();

        _spAttribute = uiComponents.objs[6].AddComponent<RoleAttributeChangeItem>();
        _spAttribute.Initialize();

        // This CanvasGroup drives the OK button's fade: the button is hidden at the start of every
        // RefreshData and faded in by ShowOKButton.
        _okBtnCanvas = _okBtn.GetComponent<CanvasGroup>();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        ShowEffect();
        RefreshData();
    }

    public virtual void RefreshData()
    {
        // Hides the OK button at once (duration 0), so it appears only after the row animations.
        SetOKButtonAlpha(0, 0);
        var param = data as Tuple<FigureVO, HeroAttributeValueChangedVO, bool>;
        if (param != null)
        {
            _roleVO = param.First;
            _actionVo = param.Second;
            _autoClose = param.Third;
            Refresh(_roleVO, _actionVo);
            _coroutine = Game.Mono.StartCoroutine(PlayAttributesAnimation());
        }
        else
        {
            // Data of any other shape closes the view without showing anything.
            Close();
        }
    }

    protected virtual void ShowEffect()
    {
        PrefabUtils.GetGameObjectAsync("HeroLevelUpedInfoPanel_Particle", effect =>
          {
              UIUtils.SetTransformLayer(effect, "FrontUI", true);
              effect.transform.SetParent(_effectBox.transform, false);
          });
    }

    public override void AddListener()
    {
        base.AddListener();
        // Close takes an optional GameObject, so it matches the click handler signature and can be
        // assigned directly.
        UIEventTrigger.Get(_okBtn).onClick = Close;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_okBtn).onClick = null;
    }

    private void Refresh(FigureVO roleVo, HeroAttributeValueChangedVO actionVo)
    {
        UpdatePortrait(roleVo.tachie);
        // Animators are reset before any values are written, and before-values are set ahead of
        // after-values.
        InitAttributeAnimations();
        UpdateRoleAttributeValues(roleVo, actionVo);
        UpdateAfterAttributeValues(roleVo, actionVo);
    }

    private void UpdatePortrait(string source)
    {
        _heroImage.gameObject.SetActive(false);
        // The image stays hidden until the sprite has loaded and is then shown at native size, so
        // a stale or wrongly sized portrait is never seen.
        UIUtils.SetSprite(_heroImage, source, true, () =>
        {
            _heroImage.gameObject.SetActive(true);
            _heroImage.SetNativeSize();
        });
    }

    protected virtual void UpdateRoleAttributeValues(FigureVO roleVo, HeroAttributeValueChangedVO changeVo)
    {
        _lvAttribute.UpdateValue(roleVo.level);
        _hpAttribute.UpdateValue(roleVo.hp.value);
        _atkAttribute.UpdateValue(roleVo.dmg.value);
        _defMagAttribute.UpdateValue(roleVo.defMag.value);
        _defPhyAttribute.UpdateValue(roleVo.defPhy.value);
        _speedAttribute.UpdateValue(roleVo.speed.value);
        _spAttribute.UpdateValue(roleVo.sp.value);
    }

    protected virtual void UpdateAfterAttributeValues(FigureVO roleVo, HeroAttributeValueChangedVO changeVo)
    {
        // The level row uses changeVo.level as the absolute new level, while every other row adds
        // changeVo's delta; e.g. hp 1200 with a change of 150 shows 1350.
        _lvAttribute.ShowAfterValue(changeVo.level);
        _hpAttribute.ShowAfterValue(roleVo.hp.value + changeVo.hp);
        _atkAttribute.ShowAfterValue(roleVo.dmg.value + changeVo.dmg);
        _defMagAttribute.ShowAfterValue(roleVo.defMag.value + changeVo.defMag);
        _defPhyAttribute.ShowAfterValue(roleVo.defPhy.value + changeVo.defPhy);
        _speedAttribute.ShowAfterValue(roleVo.speed.value + changeVo.speed);
        _spAttribute.ShowAfterValue(roleVo.sp.value + changeVo.sp);
    }

    private void InitAttributeAnimations()
    {
        _lvAttribute.InitAnimator();
        _hpAttribute.InitAnimator();
        _atkAttribute.InitAnimator();
        _defMagAttribute.InitAnimator();
        _defPhyAttribute.InitAnimator();
        _speedAttribute.InitAnimator();
        _spAttribute.InitAnimator();
    }

    private IEnumerator PlayAttributesAnimation()
    {
        // With the default timings the first row starts at 0.584s and each later row 0.484s after
        // the one before, so the sp row starts at 3.488s, the OK button at 4.172s and an
        // auto-close at 7.472s. Rows play in objs index order, not in field order.
        yield return new WaitForSeconds(_timeSpan + _moveTime);
        _lvAttribute.PlayAttributeAnimation();
        yield return new WaitForSeconds(_timeSpan);
        _hpAttribute.PlayAttributeAnimation();
        yield return new WaitForSeconds(_timeSpan);
        _atkAttribute.PlayAttributeAnimation();
        yield return new WaitForSeconds(_timeSpan);
        _speedAttribute.PlayAttributeAnimation();
        yield return new WaitForSeconds(_timeSpan);
        _defPhyAttribute.PlayAttributeAnimation();
        yield return new WaitForSeconds(_timeSpan);
        _defMagAttribute.PlayAttributeAnimation();
        yield return new WaitForSeconds(_timeSpan);
        _spAttribute.PlayAttributeAnimation();
        yield return new WaitForSeconds(_timeSpan + 0.2f);
        ShowOKButton();
        Game.SoundManager.SetBGMVolume(0.35f);
        if (_autoClose)
        {
            yield return new WaitForSeconds(3.3f);
            Close();
        }
    }

    protected void SetOKButtonAlpha(float alpha, float time)
    {
        _okBtnCanvas.DOFade(alpha, time);
    }

    protected virtual void ShowOKButton()
    {
        SetOKButtonAlpha(1, 0.3f);
    }

    protected virtual void Close(GameObject go = null)
    {
        Game.ViewManager.CloseView<HeroLevelUpedAttributeInfoView>();
        if (_closedCallback != null)
        {
            _closedCallback();
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        Game.SoundManager.SetBGMVolume(0.35f);
        // The coroutine runs on Game.Mono rather than on this view, so it must be stopped here or
        // it would keep running after exit and could call Close again.
        if (_coroutine != null)
        {
            Game.Mono.StopCoroutine(_coroutine);
        }
        _coroutine = null;
        // Removes the particles spawned by ShowEffect so that reopening the view does not stack
        // them.
        _effectBox.transform.DestroyChildren();
    }

    public override void Stop()
    {
        base.Stop();
        UIUtils.SetLucidSprite(_heroImage);
    }
}
