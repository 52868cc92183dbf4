/*
 * Shows the outcome of one arena fight: a win, high-score or lose banner, the score change, the
 * running total, a seven-slot streak row and a live countdown to season end. Init caches widgets
 * by fixed index and takes the shared arena view model. OnEnter reads status and rewards from the
 * model's combat result, starts a fade whose callback opens companion views and shows rewards, and
 * then fills everything through RefreshResult. The confirm button slides the content away, replays
 * the award popups and opens the main arena view, and the per-second tick started on entry is
 * stopped in OnExit.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ArenaResultView : BaseView
{
    public const string UI_RES_NAME = "ArenaResultPanel";

    /// 赛季
    private UIText _seasonStepText;
    private UIText _seasonText;
    private UIText _scoreCountText;

    /// 赛季结束文本
    private UIText _seasonEndText;

    /// 单次胜利
    private UIText _titleText;
    private UIText _descriptionText;

    /// 总积分
    private UIText _allScoreText;
    private UIText _allScoreCountText;

    /// 积分获得
    private UIText _getScoreText;

    private UIText _winCountText;
    private UIText _currentScoreText;
    private Image _background;

    private UIButton _confirmBtn;

    private Image _winImage;
    private Image _loseImage;
    private Image _highImage;
    private Image _clickMask;

    private GameObject _layout;
    private GameObject _allScoreObj;
    private GameObject _addScoreObj;

    private GameObject _content;
    private RectTransform _contentRect;

    /// 单胜UI 
    private WinItem _winItem;
    /// <summary>
    /// The streak row always has this many slots.
    /// </summary>
    private const int _winItemCount = 7;
    /// <summary>
    /// InitWinItems fills this with exactly _winItemCount entries, and RefreshWinItems indexes it
    /// from 0 up to that count.
    /// </summary>
    private List<WinItem> _winItems = new List<WinItem>();
    private int _winCount = 0;

    private ArenaViewModel _viewModel;

    private bool _isWin = false;
    private bool _isHigh = false;

    /// <summary>
    /// Set only on a win by RefreshAddScore, and read only in the win branch of RefreshScore.
    /// </summary>
    private int _addScore = 0;
    private int _currentScore = 0;
    private int _attackScore = 0;
    private int _status;
    private List<Acquisition> _awards;

    private long _endTime;

    public ArenaResultView()
    {
        
    }

    /// 初始化
    public override void Init()
    {
        base.Init();
        
        InitComponent();

        _viewModel = Game.ViewModelManager.arenaViewModel;
    }

    private void InitComponent()
    {
        // Every widget is taken by a fixed index into the uiComponents lists, so these indexes
        // must match the order of those lists.
        _background = uiComponents.images[4];
        
        /// 赛段
        _seasonStepText = uiComponents.texts[0] as UIText;

        /// 赛季
        _seasonText = uiComponents.texts[1] as UIText;

        /// 积分
        _scoreCountText = uiComponents.texts[2] as UIText;

        /// 赛季结束
        _seasonEndText = uiComponents.texts[3] as UIText;

        _titleText = uiComponents.texts[4] as UIText;
        _descriptionText = uiComponents.texts[5] as UIText;

        _allScoreText = uiComponents.texts[6] as UIText;
        _allScoreCountText = uiComponents.texts[7] as UIText;
        _getScoreText = uiComponents.texts[8] as UIText;

        _winCountText = uiComponents.texts[9] as UIText;
        _currentScoreText = uiComponents.texts[10] as UIText;

        _confirmBtn = uiComponents.buttons[0] as UIButton;

        _winImage = uiComponents.images[0];
        _loseImage = uiComponents.images[1];
        _highImage = uiComponents.images[2];

        _clickMask = uiComponents.images[3];

        _layout = uiComponents.objs[0];
        // _layout must already be assigned here, because the cloned streak slots are parented
        // under it.
        InitWinItems();

        _confirmBtn = uiComponents.buttons[0] as UIButton;
        _confirmBtn.buttonText.text = Game.LOC_TEXT("BTN_01");

        _seasonText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_06");
        _titleText.text = Game.LOC_TEXT("ARENA_RESULT_VIEW_01");
        _allScoreText.text = Game.LOC_TEXT("ARENA_RESULT_VIEW_04");

        _allScoreObj = uiComponents.objs[2];
        _addScoreObj = uiComponents.objs[3];

        _content = uiComponents.objs[4];
        _contentRect = _content.GetComponent<RectTransform>();
    }

    /// <summary>
    /// The object at objs[1] gets a WinItem and becomes slot 0. Six clones of it are created under
    /// _layout with worldPositionStays false and each is initialised, then every slot starts at
    /// status 0.
    /// </summary>
    private void InitWinItems()
    {
        WinItem winItem = uiComponents.objs[1].AddComponent<WinItem>();
        winItem.Initialize();
        this._winItems.Add(winItem);

        for (int i = 0; i < (_winItemCount - 1); i++)
        {
            WinItem item = GameObject.Instantiate<WinItem>(winItem, this._layout.transform, false);
            item.Initialize();
            _winItems.Add(item);
        }

        for (int i = 0; i < _winItemCount; i++)
        {
            _winItems[i].status = 0;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        SetBackground();

        _status = _viewModel.arenaCombatResult.status;
        _awards = _viewModel.arenaCombatResult.rewards;

        // The callback passed to Fade opens the team, button and top views, then runs the award
        // popups with no follow-up action.
        Fade(startValue: 1f, duration: 0.5f, callback: delegate () {
            Game.ViewManager.ShowView<CombatTeamsView>();
            Game.ViewManager.ShowView<MainButtonView>();
            Game.ViewManager.ShowView<ArenaChooseTopView>();
            ShowAwards();
        });

        // Puts the content back at the origin, undoing the -1600 x offset left by an earlier
        // confirm slide, and hides the click mask.
        _contentRect.anchoredPosition = Vector2.zero;
        _clickMask.gameObject.SetActive(false);

        RefreshResult();
    }

    private void SetBackground()
    {
        UIUtils.SetOnceSprite(_background, "bg_13");
    }

    /// <summary>
    /// Order matters here. _isHigh is cleared first, RefreshAddScore must run before RefreshScore
    /// because RefreshScore adds _addScore, and RefreshScore must run before the banner choice
    /// because it is what sets _isHigh. Status 1 counts as a win and any other value as a loss.
    /// </summary>
    private void RefreshResult()
    {
        _isHigh = false;
        if (_status == 1)
        {
            _isWin = true;
            RefreshAddScore();
        }
        else
        {
            _isWin = false;
        }

        /// 刷新分数
        RefreshScore();

        /// 赛段显示
        _seasonStepText.text = _viewModel.GetCurrentSeasonTier().ToString();

        // Everything is hidden first so exactly one banner and one score row end up visible: the
        // high or win image with the gain row on a win, or the lose image with the total row
        // otherwise.
        _highImage.gameObject.SetActive(false);
        _winImage.gameObject.SetActive(false);
        _loseImage.gameObject.SetActive(false);
        _allScoreObj.SetActive(false);
        _addScoreObj.SetActive(false);

        if (_isWin)
        {
            if (_isHigh)
            {
                _highImage.gameObject.SetActive(true);
            }
            else
            {
                _winImage.gameObject.SetActive(true);
            }

            _descriptionText.StyleName = "1_36_C014_4_C005";
            _descriptionText.text = Game.LOC_TEXT("ARENA_RESULT_VIEW_02");
            _addScoreObj.SetActive(true);
        }
        else
        {
            _loseImage.gameObject.SetActive(true);
            _descriptionText.StyleName = "1_36_C020_4_C005";
            _descriptionText.text = Game.LOC_TEXT("ARENA_RESULT_VIEW_03");
            _allScoreObj.SetActive(true);
        }

        RefreshWinItems();

        RefreshTime();
    }

    /// <summary>
    /// On a win, the total is the view model's current attack score, or the previous sum plus this
    /// fight's gain when that score is zero; reaching the attack score marks a new high. For
    /// example, preSumScore 120, _addScore 15 and _currentScore 0 give 135, which sets _isHigh when
    /// _attackScore is 130. On a loss, the previous sum is shown unchanged.
    /// </summary>
    private void RefreshScore()
    {
        int preSumScore = _viewModel.preSumScore;

        _currentScore = _viewModel.GetCurrentAttackScore();
        _attackScore = _viewModel.GetAttackScore();
        _scoreCountText.text = _attackScore.ToString();

        if (_isWin)
        {
            if (_currentScore == 0)
            {
                int score = preSumScore + _addScore;
                _allScoreCountText.text = score.ToString();
                _currentScoreText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_05", score);

                if (score >= _attackScore)
                {
                    _isHigh = true;
                }
            }
            else
            {
                _allScoreCountText.text = _currentScore.ToString();
                _currentScoreText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_05", _currentScore);

                if (_currentScore >= _attackScore)
                {
                    _isHigh = true;
                }
            }
        }
        else
        {
            _allScoreCountText.text = preSumScore.ToString();
            _currentScoreText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_05", preSumScore);
        }
    }

    /// 刷新积分增减
    private void RefreshAddScore()
    {
        _addScore = _viewModel.arenaCombatResult.scoreChange;
        
        _getScoreText.text = "+" + _addScore;
    }

    /// <summary>
    /// On a win, the first curWinCount slots get status 1 and the rest 0, and a count of zero is
    /// treated as a full row, giving seven 1s and the label 7/7. On a loss, the previous count is
    /// used: with preWinCount 2, slots 0 and 1 get 1, slot 2 gets 2 and slots 3 to 6 get 0,
    /// labelled 2/7. When preWinCount is 7 or more, no slot gets status 2.
    /// </summary>
    private void RefreshWinItems()
    {
        int curWinCount = _viewModel.GetCurrentWinCount();
        int preWinCount = _viewModel.preWinCount;

        if (_isWin)
        {
            if (curWinCount == 0)
            {
                curWinCount = _winItemCount;
            }

            for (int i = 0; i < _winItemCount; i++)
            {
                if (i < curWinCount)
                {
                    _winItems[i].status = 1;
                }
                else
                {
                    _winItems[i].status = 0;
                }
            }
            _winCountText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_04", string.Format("<color=#fff4b9ff>{0}/{1}</color>", curWinCount, _winItemCount));
        }
        else
        {
            for (int i = 0; i < _winItemCount; i++)
            {
                if (i < preWinCount)
                {
                    _winItems[i].status = 1;
                }
                else if (i == preWinCount)
                {
                    _winItems[i].status = 2;
                }
                else
                {
                    _winItems[i].status = 0;
                }
            }
            _winCountText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_04", string.Format("<color=#fff4b9ff>{0}/{1}</color>", preWinCount, _winItemCount));
        }
    }

    /// <summary>
    /// RefreshTimeItem runs once immediately so the label is filled before the first tick, then
    /// every second until OnExit stops it.
    /// </summary>
    private void RefreshTime()
    {
        _endTime = _viewModel.GetEndTime();

        RefreshTimeItem();
        TickUtil.TickPerSecond(RefreshTimeItem);
    }

    /// <summary>
    /// Remaining time is the end time minus server time in milliseconds. At zero or below, the
    /// season-ended text is shown and no countdown is formatted.
    /// </summary>
    private void RefreshTimeItem()
    {
        long seasonLeftTime = 0;

        seasonLeftTime = _endTime - TimeUtil.ServerMilliseconds;

        if (seasonLeftTime <= 0)
        {
            seasonLeftTime = 0;
            _seasonEndText.text = Game.LOC_TEXT("ARENA_RESULT_VIEW_05");
            return;
        }

        var countdown = TimeUtil.FormatCountdown(seasonLeftTime);
        _seasonEndText.text = Game.LOC_TEXT("MAIN_SUMMON_VIEW_01", countdown);
    }

    public override void OnExit()
    {
        base.OnExit();
        TickUtil.StopPerSecondTick(RefreshTimeItem);
    }

    public override void AddListener()
    {
        base.AddListener();

        UIEventTrigger.Get(_confirmBtn).onClick = OnClickConfirm;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();

        UIEventTrigger.Get(_confirmBtn).onClick = null;
    }

    /// <summary>
    /// Chains two popups, the combat awards built from _awards and then the task tips, and only
    /// after both have finished calls the optional callback.
    /// </summary>
    private void ShowAwards(System.Action callback = null)
    {
        var awards = GameUtil.InitializeCombatAcquisition(_awards);
        GameUtil.ShowCombatAwards(awards, delegate ()
        {
            GameUtil.ShowTaskTips(delegate {
                if (callback != null)
                    callback();
                
            });
        });
    }

    /// <summary>
    /// The mask stays up while the content slides out. MoveAnimation hides it once the 0.4 second
    /// slide to x -1600 ends, then the awards play and the main arena view opens.
    /// </summary>
    private void OnClickConfirm(GameObject go)
    {
        _clickMask.gameObject.SetActive(true);

        MoveAnimation(-1, delegate () 
        {
            ShowAwards(delegate ()
            {
                Game.ViewManager.OpenArenaMainView();
            });
        });
    }

    /// <summary>
    /// Slides the content to direction times 1600 on x over 0.4 seconds. callBack is invoked
    /// without a null check, so callers must pass one.
    /// </summary>
    private void MoveAnimation(int direction, System.Action callBack)
    {
        _contentRect.DOAnchorPosX(direction * 1600, 0.4f).OnComplete(delegate () 
        {
            _clickMask.gameObject.SetActive(false);
            callBack();
        });
    }
}
