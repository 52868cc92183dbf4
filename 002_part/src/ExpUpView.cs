/*
 * Shows an experience gain by tweening a progress bar and a label that counts the experience still
 * needed for the next level, then closes itself. OnEnter unpacks the sync action and the role data
 * and starts the tween. A click skips to the final bar value and closes at once. _closed ensures
 * CloseView runs only once per showing, even if both the tween's end and a click try to close.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExpUpView : BaseView {

    public const string UI_RES_NAME = "ExpUpPanel";

    private UIText _expLabel;
    private UIText _nextLabel;
    private Progressbar _progressbar;

    private int _totalAmount;
    private int _exp;
    private int _maxExp;

    private Tween _tween;
    private bool _closed;

    public ExpUpView() { }

    public override void Init() {
        base.Init();
        _expLabel = uiComponents.texts[0] as UIText;
        _nextLabel = uiComponents.texts[1] as UIText;

        _progressbar = uiComponents.sliders[0].gameObject.AddComponent<Progressbar>();
        _progressbar.Initialize();

        InitStaticalLabel();
    }


    public override void OnEnter() {
        base.OnEnter();
        Tuple<CombatActionSyncExpVo, RoleVO> vo = data as Tuple<CombatActionSyncExpVo, RoleVO>;
        UpdatePrefab(vo.First, vo.Second);
    }

    private void UpdatePrefab(CombatActionSyncExpVo action, RoleVO roleVo) {
        _closed = false;
        _exp = action.exp;
        _maxExp = action.nextExp;
        if (action.isUpLevel) {
            // On a level-up, the bar first fills from the old exp to the old nextExp in 0.5 s,
            // then restarts at 0 and rises to the new exp out of the new nextExp. For example, old
            // 30 of 100 and new 20 of 150: the label falls from 70 to 0, then from 150 to 130.
            UpdateNextLabel(roleVo.exp, roleVo.nextExp - roleVo.exp, roleVo.nextExp, () => {
                UpdateNextLabel(0, action.exp, action.nextExp, Close, 0.5f);
            }, 0.5f);
        } else {
            // Without a level-up, a single 1 s tween runs from the old exp to the new one; for
            // example, 30 to 45 of 100 shows the label falling from 70 to 55.
            UpdateNextLabel(roleVo.exp, action.exp - roleVo.exp, action.nextExp, Close);
        }
        Game.SoundManager.PlaySound("audio_fd_level_exp");
    }

    private void UpdateNextLabel(int currentAmount, int addAmount, int totalAmount, Action callback, float animationTime = 1) {
        // currentAmount is captured by the getter and the setter, so the tween drives this local
        // copy and redraws the label and the bar on each step.
        _tween = DOTween.To(() => currentAmount, x => {
            currentAmount = x;
            _nextLabel.text = Game.LOC_TEXT("BATTLE_TEXT_02") + " " + (totalAmount - currentAmount);
            _progressbar.UpdateValue(currentAmount, totalAmount);
        }, currentAmount + addAmount, animationTime).OnComplete(() => {
            if (callback != null) {
                callback.Invoke();
            }
        });
    }

    private void InitStaticalLabel() {
        _expLabel.text = Game.LOC_TEXT("BATTLE_TEXT_01");
    }

    public override void AddListener() {
        base.AddListener();
        UIEventTrigger.Get(gameObject).onClick = OnClick;
    }

    public override void RemoveListener() {
        base.RemoveListener();
        UIEventTrigger.Get(gameObject).onClick = null;
    }

    private void OnClick(GameObject go = null) {
        // Kill stops whichever tween is current without running its OnComplete, so a level-up's
        // second phase does not start after a click.
        _tween.Kill();
        _progressbar.UpdateValue(_exp, _maxExp);
        Close();
    }

    private void Close() {
        if (_closed) {
            return;
        }
        _closed = true;
        Game.ViewManager.CloseView<ExpUpView>();
    }
}
