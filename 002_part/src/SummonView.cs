using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One summon round of a focus (opened by ViewManager.OpenSummonView after StartSummon, or to
/// resume an open round): its orbs (record.slots, their colours) on the summon spots. A tap on a
/// spot summons that orb's hero (SummonViewModel.SummonHero); the round's first summon was paid
/// by the start, every further one is bought first (SummonViewModel.RedeemSummon, the n-th pick
/// costing ConfigValue.GetSummonCost()[n-1], the last cost repeating). The hero is shown in
/// SummonHeroDialogView; once every orb is summoned, or on the end button, SummonEndView offers
/// to end the round. data is true for a round just started (plays the opening animation).
/// uiComponents: buttons[0] end, texts[0] hint, texts[1] next summon's cost, objs[0] panel
/// (Animator, SummonPanelAnimatorController), objs[1..5] summon spots (Animator and the
/// UIComponents of SummonPosAnimatorController plus images[0] orb; slot n is objs[n]).
/// </summary>
public class SummonView : BaseView
{
    public const string UI_RES_NAME = "SummonPanel";

    private const int SPOT_COUNT = 5;

    private UIButton _endButton;
    private UIText _hintText;
    private UIText _costText;
    private SummonPanelAnimatorController _panelAnimator;
    private readonly List<SummonPosAnimatorController> _positions = new List<SummonPosAnimatorController>();

    private SummonViewModel _viewModel;
    private ActorSummonRecord _record;
    private bool _summoning;

    public override void Init()
    {
        base.Init();
        _viewModel = Game.ViewModelManager.summonViewModel;
        _endButton = uiComponents.buttons[0] as UIButton;
        _endButton.buttonText.text = Game.LOC_TEXT("BTN_16");
        _hintText = uiComponents.texts[0] as UIText;
        _hintText.text = Game.LOC_TEXT("SUMMON_VIEW_03");
        _costText = uiComponents.texts[1] as UIText;
        _panelAnimator = uiComponents.objs[0].AddComponent<SummonPanelAnimatorController>();
        _panelAnimator.Initialize();
        for (int slot = 1; slot <= SPOT_COUNT; slot++)
        {
            var position = uiComponents.objs[slot].AddComponent<SummonPosAnimatorController>();
            position.Initialize();
            _positions.Add(position);
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Game.SoundManager.PlayBGM(GameConstant.BGM_SUMMON);
        _record = LocalSummon.GetLocalSummon().localActorSummonRecord;
        _summoning = false;
        if ((bool)data)
        {
            Game.SoundManager.PlaySound(GameConstant.SOUND_UI_SUMMON_START);
            _panelAnimator.PlayStartSummonAnimation();
        }
        else
        {
            _panelAnimator.PlayIdleAnimation();
        }
        for (int i = 0; i < SPOT_COUNT; i++)
        {
            SummonPosAnimatorController position = _positions[i];
            position.gameObject.SetActive(i < _record.slots.Count);
            if (i >= _record.slots.Count)
            {
                continue;
            }
            Image orb = position.GetComponent<UIComponents>().images[0];
            UIUtils.SetSprite(orb, "summon_orb_" + _record.slots[i]);
            bool summoned = _record.picked.Contains(i + 1);
            // A summoned orb is gone (what the spot's Disappear state shows).
            orb.gameObject.SetActive(!summoned);
            position.SetUnSelectStatus();
            if (summoned)
            {
                position.PlayDisappear();
            }
            else
            {
                position.PlayIdle();
            }
        }
        RefreshCost();
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_endButton).onClick = OnClickEnd;
        foreach (var position in _positions)
        {
            UIEventTrigger.Get(position).onClick = OnClickPosition;
        }
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_endButton).onClick = null;
        foreach (var position in _positions)
        {
            UIEventTrigger.Get(position).onClick = null;
        }
    }

    /// <summary>
    /// The first pick of a round is already paid; null for it.
    /// </summary>
    private Money NextCost()
    {
        if (_record.picked.Count == 0)
        {
            return null;
        }
        List<Money> costs = ConfigValue.GetSummonCost();
        return costs[Math.Min(_record.picked.Count, costs.Count - 1)];
    }

    private void RefreshCost()
    {
        Money cost = NextCost();
        _costText.text = cost == null ? Game.LOC_TEXT("SUMMON_VIEW_04") : Game.LOC_TEXT("SUMMON_VIEW_06", cost.amount, cost.currency.name);
    }

    private void OnClickEnd(GameObject go)
    {
        if (_summoning)
        {
            return;
        }
        Game.ViewManager.ShowView<SummonEndView>(_record.summonFocusId);
    }

    private void OnClickPosition(GameObject go)
    {
        int slot = _positions.FindIndex(p => p.gameObject == go) + 1;
        if (_summoning || _record.picked.Contains(slot))
        {
            return;
        }
        if (GameData.actor.heroes.Count >= GameData.actor.barrackSize)
        {
            Game.ViewManager.ShowView<AlertView>().SetContent(Game.LOC_TEXT("SUMMON_VIEW_19"))
                .SetBlueLabel(Game.LOC_TEXT("BTN_01"));
            return;
        }
        _positions[slot - 1].PlayTouch();
        Money cost = NextCost();
        if (cost == null)
        {
            Summon(slot);
            return;
        }
        // Every pick after the first is bought first.
        if (GameData.actor.GetMoney(cost.currency.id) < cost.amount)
        {
            Game.ViewManager.ShowView<AlertView>()
                .SetContent(Game.LOC_TEXT_N("TIPS_STAMINA_VIEW_06", cost.currency.name))
                .SetRedLabel(Game.LOC_TEXT("BTN_02")).SetBlueLabel(Game.LOC_TEXT_N("BTN_55"))
                .SetBlueBtnHandler(() => Game.ViewManager.OpenShopView());
            return;
        }
        Game.ViewManager.ShowView<AlertView>()
            .SetContent(Game.LOC_TEXT("SUMMON_VIEW_05", cost.amount, cost.currency.name))
            .SetRedLabel(Game.LOC_TEXT("BTN_04")).SetBlueLabel(Game.LOC_TEXT("BTN_15"))
            .SetBlueBtnHandler(() => _viewModel.RedeemSummon(_record.summonFocusId, 1, () => Summon(slot)));
    }

    private void Summon(int slot)
    {
        _summoning = true;
        SummonPosAnimatorController position = _positions[slot - 1];
        position.PlaySelectStatus();
        Game.SoundManager.PlaySound(GameConstant.SOUND_UI_SUMMON_CLICK);
        _viewModel.SummonHero(_record.summonFocusId, slot, result =>
        {
            _record = result.record;
            RefreshCost();
            _panelAnimator.PlaySummonHeroAnimation();
            if (result.actorHero.star >= GameConstant.HERO_STAR_LEVEL_FOUR)
            {
                position.PlayCenterSummonPosRarity();
            }
            position.PlayDisappear();
            position.GetComponent<UIComponents>().images[0].gameObject.SetActive(false);
            Action onDialogClosed = () =>
            {
                _summoning = false;
                _panelAnimator.PlayIdleAnimation();
                // The last spot used ends the round's choices: the end dialog comes up by itself.
                if (_record.picked.Count >= _record.slots.Count)
                {
                    Game.ViewManager.ShowView<SummonEndView>(_record.summonFocusId);
                }
            };
            Game.ViewManager.ShowView<SummonHeroDialogView>(new Tuple<ActorHero, Action>(result.actorHero, onDialogClosed));
        });
    }
}
