/*
 * Browses arena season rewards page by page. The view model supplies a list of pages, each a list
 * of reward entries, and one page at a time fills a table view that uses this class as its data
 * source. A row of dots marks the current page, and the left and right buttons step through pages
 * with wrap-around while a slide animation swaps the content off screen. The first entry of each
 * page decides the title and whether the header shows the attack or the defence score.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ArenaStepView : BaseView, ITableViewDataSource
{
    public const string UI_RES_NAME = "ArenaStepPanel";

    #region Views
    private UIText _scoreText;
    private UIText _scoreCountText;
    private UIText _rankText;
    private UIText _rankNumText;
    private UIText _awardTypeText;

    private UIButton _helpButton;
    private UIButton _leftButton;
    private UIButton _rightButton;

    private Image _scoreImage;

    private GameObject _pointLayout;
    private GameObject _pointObj;

    private GameObject _bg;    

    private ArenaStepItem _arenaStepItem;
    private ScrollRect _scrollView;

    #endregion

    #region Define
    /// 赛季攻击奖励类型
    public const string AWARD_TYPE_ATTACK_SCORE = "award_type_attack_score";

    /// 赛季防守奖励类型
    public const string AWARD_TYPE_DEFENCE_SCORE = "award_type_defence_score";

    /// 排名奖励类型
    public const string AWARD_TYPE_RANK = "award_type_rank_score";
    #endregion

    private ArenaViewModel _viewModel;

    /// <summary>
    /// Holds one inner list per page. _currentData is the page at _currentIndex, and the row
    /// callbacks read it, so it must be set before the table asks for rows.
    /// </summary>
    private List<List<ArenaAwardTypeVO>> _showDatas = null;
    private List<ArenaAwardTypeVO> _currentData = null;

    private int _currentIndex = 0;

    private TableView _tableView;

    /// <summary>
    /// Maps each page index to its dot. Key 0 is always _pointObj; clones for higher keys are kept
    /// across entries, so dots beyond the current page count simply stay hidden.
    /// </summary>
    private Dictionary<int, GameObject> _pointDic = new Dictionary<int, GameObject>();

    public ArenaStepView()
    {
        
    }

    /// 初始化
    public override void Init()
    {
        base.Init();

        dispose = true;

        _viewModel = Game.ViewModelManager.arenaViewModel;
        InitComponent();
    }

    private void InitComponent()
    {
        _helpButton = uiComponents.buttons[0] as UIButton;
        _leftButton = uiComponents.buttons[1] as UIButton;
        _rightButton = uiComponents.buttons[2] as UIButton;

        _rankText = uiComponents.texts[0] as UIText;
        _rankText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_017");
        _rankNumText = uiComponents.texts[1] as UIText;

        _scoreText = uiComponents.texts[2] as UIText;
        _scoreText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_018");
        _scoreCountText = uiComponents.texts[3] as UIText;

        _awardTypeText = uiComponents.texts[4] as UIText;

        _scrollView = uiComponents.scrollRects[0];
        _tableView = _scrollView.gameObject.AddComponent<TableView>();

        _pointLayout = uiComponents.objs[0];
        _pointObj = uiComponents.objs[1];

        _arenaStepItem = uiComponents.objs[2].AddComponent<ArenaStepItem>();

        _bg = uiComponents.objs[3];
        _scoreImage = uiComponents.images[0];

        // The row template is initialised and hidden here; the visible rows are clones of it made
        // in GetCellForRowInTableView.
        _arenaStepItem.InitComponent();
        _arenaStepItem.gameObject.SetActive(false);
    }

    public override void OnEnter()
    {
        base.OnEnter();

        Game.ViewManager.ShowView<CombatTeamsView>();
        Game.ViewManager.ShowView<MainButtonView>();
        Game.ViewManager.ShowView<ArenaStepTopView>();

        _currentIndex = 0;

        _showDatas = _viewModel.GetShowData();

        RefreshSeasonRank();
        RefreshSeasonAtkScore();

        // The dots must exist before RefreshCurrentAwardType runs, because it highlights the one
        // at _currentIndex.
        CreateTeamPoint(_showDatas.Count);
        RefreshCurrentAwardType();
    }

    /// <summary>
    /// With count 0, the template dot is hidden and nothing else happens. Otherwise a clone is made
    /// for each missing index; since keys run from 0 upward without gaps, i &gt;= Count means index
    /// i has no dot yet. For count 4 on a first entry, keys 1 to 3 are cloned. A later entry with
    /// count 2 creates nothing and shows only keys 0 and 1.
    /// </summary>
    private void CreateTeamPoint(int count)
    {
        _pointDic[0] = _pointObj;

        if (count == 0)
        {
            _pointDic[0].gameObject.SetActive(false);

            return;
        }

        for (int i = 1; i < count; i++)
        {
            if (i >= _pointDic.Count)
            {
                GameObject point = GameObject.Instantiate(this._pointObj, this._pointLayout.transform, false);
                _pointDic.Add(i, point);
            }
        }

        // Each dot that has a child is hidden along with that first child, which serves as its
        // highlight. Dots without children are left as they are.
        foreach (var point in _pointDic)
        {
            if (point.Value.transform.childCount != 0)
            {
                point.Value.gameObject.SetActive(false);
                point.Value.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        for(int i=0;i < count;i++)
        {
            GameObject point;
            if (_pointDic.TryGetValue(i, out point))
            {
                point.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Turns on the first child of the dot whose key equals index and turns it off on all others.
    /// Every dot must have at least one child, because GetChild(0) is called on each.
    /// </summary>
    private void RefreshCurrentPoint(int index)
    {
        foreach (var point in _pointDic)
        {
            if (point.Key == index)
            {
                point.Value.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                point.Value.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The page type comes from its first entry, so the page must not be empty. Defence pages
    /// switch the header to the defence icon and score, while attack and rank pages show the attack
    /// score. Any other type leaves the previous title and score in place.
    /// </summary>
    private void RefreshTitle()
    {
        switch (_currentData[0].arenaAwardType)
        {
            case AWARD_TYPE_ATTACK_SCORE:
                _awardTypeText.text = $"<color=#FFF4B9FF>{Game.LOC_TEXT("ARENA_MAIN_VIEW_010")}</color>{Game.LOC_TEXT("ARENA_MAIN_VIEW_011")}";
                RefreshSeasonAtkScore();
                break;
            case AWARD_TYPE_DEFENCE_SCORE:
                _awardTypeText.text = $"<color=#FFF4B9FF>{Game.LOC_TEXT("ARENA_MAIN_VIEW_010")}</color>{Game.LOC_TEXT("ARENA_MAIN_VIEW_012")}";
                RefreshSeasonDefScore();
                break;
            case AWARD_TYPE_RANK:
                _awardTypeText.text = $"<color=#FFF4B9FF>{Game.LOC_TEXT("ARENA_MAIN_VIEW_010")}</color>{Game.LOC_TEXT("ARENA_MAIN_VIEW_013")}";
                RefreshSeasonAtkScore();
                break;
        }
    }

    /// <summary>
    /// Returns early when there are no pages, which leaves _currentData unset. Otherwise it updates
    /// the dot, the current page, the title and the table, in that order.
    /// </summary>
    private void RefreshCurrentAwardType()
    {
        if (_showDatas.Count == 0)
        {
            return;
        }

        RefreshCurrentPoint(_currentIndex);

        _currentData = _showDatas[_currentIndex];

        RefreshTitle();

        // This is assigned after _currentData changes so the row callbacks read the new page. A
        // normalized vertical position of 1 puts the list back at its top.
        _tableView.dataSource = this;
        _scrollView.verticalNormalizedPosition = 1f;
    }

    private void RefreshSeasonRank()
    {
        int currentRank = _viewModel.GetCurrentRank();

        // N0 formats with group separators and no decimals under the current culture, for example
        // 12,345.
        _rankNumText.text = currentRank.ToString("N0");
    }

    private void RefreshSeasonAtkScore()
    {
        UIUtils.SetSprite(_scoreImage, "icon_arena_score");
        int atkScore = _viewModel.GetAttackScore();

        _scoreCountText.text = atkScore.ToString("N0");
    }

    private void RefreshSeasonDefScore()
    {
        UIUtils.SetSprite(_scoreImage, "icon_arena_score_def");
        int defScore = _viewModel.GetDefenceScore();

        _scoreCountText.text = defScore.ToString("N0");
    }

    public override void AddListener()
    {
        base.AddListener();

        UIEventTrigger.Get(_leftButton).onClick = OnClickLeftBtn;
        UIEventTrigger.Get(_rightButton).onClick = OnClickRightBtn;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();

        UIEventTrigger.Get(_leftButton).onClick = null;
        UIEventTrigger.Get(_rightButton).onClick = null;
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    /// <summary>
    /// The background slides to direction times (screen width + 100) in 0.2 seconds. When that
    /// ends, callBack swaps the page while it is off screen, the background jumps to the opposite
    /// side, and it slides back to x 0 over the next 0.2 seconds. The title follows the same path
    /// 0.04 seconds later. On a 1080 pixel wide screen with direction -1, it moves to -1180, jumps
    /// to 1180 and returns to 0.
    /// </summary>
    private void MoveAnimation(int direction, System.Action callBack)
    {
        RectTransform bgRect = _bg.GetComponent<RectTransform>();
        RectTransform titleRect = _awardTypeText.GetComponent<RectTransform>();

        float moveDistance = Screen.width + 100;

        Sequence sequence = DOTween.Sequence();

        float duration = 0.2f;

        sequence.Insert(0, bgRect.DOAnchorPosX(direction * moveDistance, duration).OnComplete(delegate () {
            callBack();

            bgRect.gameObject.SetActive(false);
            bgRect.anchoredPosition = new Vector2(-direction * moveDistance, bgRect.anchoredPosition.y);
            bgRect.gameObject.SetActive(true); 
        })).Insert(duration, bgRect.DOAnchorPosX(0, duration));

        sequence.Insert(0.04f, titleRect.DOAnchorPosX(direction * moveDistance, duration).OnComplete(delegate () {

            titleRect.gameObject.SetActive(false);
            titleRect.anchoredPosition = new Vector2(-direction * moveDistance, titleRect.anchoredPosition.y);
            titleRect.gameObject.SetActive(true);
        })).Insert(duration + 0.04f, titleRect.DOAnchorPosX(0, 0.2f));
    }

    /// <summary>
    /// Steps back with wrap-around, so with three pages index 0 goes to 2, and slides with
    /// direction 1. The index changes at once, but the page is only redrawn by the callback once
    /// the background is off screen.
    /// </summary>
    private void OnClickLeftBtn(GameObject go)
    {
        if (_currentIndex == 0)
        {
            _currentIndex = _showDatas.Count - 1;
        }
        else
        {
            _currentIndex--;
        }

        MoveAnimation(1, delegate () 
        {
            RefreshCurrentAwardType();
        });
    }

    /// <summary>
    /// Mirrors the left button: with three pages index 2 wraps to 0, and the slide uses direction
    /// -1.
    /// </summary>
    private void OnClickRightBtn(GameObject go)
    {
        if (_currentIndex == _showDatas.Count - 1)
        {
            _currentIndex = 0;
        }
        else
        {
            _currentIndex++;
        }

        MoveAnimation(-1, delegate () 
        {
            RefreshCurrentAwardType();
        });
    }

    #region TableView
    /// <summary>
    /// Reads _currentData, which RefreshCurrentAwardType sets before binding the table.
    /// </summary>
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return _currentData.Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return 292f;
    }

    /// <summary>
    /// Reuses a cell when the table has one for the template's identifier. Otherwise it clones the
    /// template under the scroll content at unit scale, shows it and initialises it. Either way the
    /// row's data is applied afterwards, replacing whatever a reused cell showed before.
    /// </summary>
    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        ArenaStepItem cell = tableView.GetReusableCell(_arenaStepItem.reuseIdentifier) as ArenaStepItem;
        if (cell == null)
        {
            cell = GameObject.Instantiate(_arenaStepItem);
            cell.transform.SetParent(_scrollView.content, false);
            cell.transform.localScale = Vector3.one;
            cell.gameObject.SetActive(true);

            cell.InitComponent();
        }

        cell.name = "arenaStepItem" + row;

        cell.UpdateArenaStepItem(_currentData[row]);

        return cell;
    }

    /// <summary>
    /// Renders one reward entry as either a rank section or a score section, chosen by award type.
    /// </summary>
    private class ArenaStepItem : TableViewCell
    {
        private UIComponents uiComponents;

        public ArenaAwardTypeVO arenaAwardTypeVO;

        private UIText _rankNumText;
        private UIText _stepText;
        private UIText _scoreNumText;

        private IconText _rankAwardText;
        private IconText _scoreAwardText;
        private Image _scoreIcon;

        private Image _bg;

        public string awardType = string.Empty;

        private GameObject _rankObj;
        private GameObject _scoreObj;

    public ArenaStepItem()
        {
            
        }

        /// <summary>
        /// Reads its widgets by fixed index from the UIComponents on the same object; texts 2 and 4
        /// are IconText. Unity does not serialize private fields, so each clone must call this
        /// again after Instantiate.
        /// </summary>
        public void InitComponent() 
        {
            uiComponents = GetComponent<UIComponents>();
            _rankNumText = uiComponents.texts[0] as UIText;

            _stepText = uiComponents.texts[1] as UIText;
            _rankAwardText = uiComponents.texts[2] as IconText;

            _scoreNumText = uiComponents.texts[3] as UIText;
            _scoreAwardText = uiComponents.texts[4] as IconText;

            _scoreIcon = uiComponents.images[0];

            _bg = uiComponents.images[1];

            _rankObj = uiComponents.objs[0];
            _scoreObj = uiComponents.objs[1];
        }

        /// <summary>
        /// Both sections are hidden first because cells are reused. The matching update then shows
        /// one of them, and an unknown type leaves the row with neither.
        /// </summary>
        public void UpdateArenaStepItem(ArenaAwardTypeVO arenaAwardTypeVO)
        {
            this.arenaAwardTypeVO = arenaAwardTypeVO;

            awardType = arenaAwardTypeVO.arenaAwardType;

            _rankObj.gameObject.SetActive(false);
            _scoreObj.gameObject.SetActive(false);

            switch (awardType)
            {
                case AWARD_TYPE_ATTACK_SCORE:
                    UpdateAttackScore();
                    break;
                case AWARD_TYPE_DEFENCE_SCORE:
                    UpdateDefenceScore();
                    break;
                case AWARD_TYPE_RANK:
                    UpdateRank();
                    break;
            }
        }

        /// <summary>
        /// Builds one string for all rewards: each award becomes an inline image tag at half scale
        /// followed by its amount, with a coloured plus sign between awards but not after the last.
        /// An empty award list leaves the text empty. The entry marked current gets the alternate
        /// background sprite.
        /// </summary>
        private void UpdateAttackScore()
        {
            _scoreNumText.text = $"<size=32><color=#FFF4B9FF>{Game.LOC_TEXT("ARENA_MAIN_VIEW_07")}</color></size>{arenaAwardTypeVO.scoreRange}";

            _scoreAwardText.StyleName = "1_60_C001_4_C002";

            string itemContent = string.Empty;

            var awards = arenaAwardTypeVO.awards;

            for (int j = 0; j < awards.Count; j++)
            {
                itemContent += StringUtils.fmt("<img src=$<1> scale=0.5 />$<2>", awards[j].icon, awards[j].amount);

                if (j != awards.Count - 1)
                {
                    itemContent += " <color=#1F2648FF>+</color>";
                }
            }

            if (arenaAwardTypeVO.isCurrent)
            {
                UIUtils.SetSprite(_bg, "task_item_bg_02");
            }
            else
            {
                UIUtils.SetSprite(_bg, "task_item_bg_01");
            }

            UIUtils.SetSprite(_scoreIcon, "icon_arena_score");
            _scoreAwardText.text = itemContent;

            _scoreObj.SetActive(true);
        }

        /// <summary>
        /// Works like UpdateAttackScore except that it uses the defence score icon.
        /// </summary>
        private void UpdateDefenceScore()
        {
            _scoreNumText.text = $"<size=32><color=#FFF4B9FF>{Game.LOC_TEXT("ARENA_MAIN_VIEW_07")}</color></size>{arenaAwardTypeVO.scoreRange}";

            _scoreAwardText.StyleName = "1_60_C001_4_C002";

            string itemContent = string.Empty;

            var awards = arenaAwardTypeVO.awards;

            for (int j = 0; j < awards.Count; j++)
            {
                itemContent += StringUtils.fmt("<img src=$<1> scale=0.5 />$<2>", awards[j].icon, awards[j].amount);

                if (j != awards.Count - 1)
                {
                    itemContent += " <color=#1F2648FF>+</color>";
                }
            }

            if (arenaAwardTypeVO.isCurrent)
            {
                UIUtils.SetSprite(_bg, "task_item_bg_02");
            }
            else
            {
                UIUtils.SetSprite(_bg, "task_item_bg_01");
            }

            UIUtils.SetSprite(_scoreIcon, "icon_arena_score_def");
            _scoreAwardText.text = itemContent;

            _scoreObj.SetActive(true);
        }

        /// <summary>
        /// Shows the rank range with the percent range in brackets, so a rank range of 1-10 with a
        /// percent range of 5% becomes 1-10 (5%), and appends the tier to its label. The reward
        /// string and background follow the same rules as the score rows, but no icon is set.
        /// </summary>
        private void UpdateRank()
        {
            var rankRange = $"{arenaAwardTypeVO.rankRange} ({arenaAwardTypeVO.percentRange})";
            _rankNumText.text = $"<size=32><color=#FFF4B9FF>{Game.LOC_TEXT("ARENA_MAIN_VIEW_08")}</color></size>{rankRange}";

            _rankAwardText.StyleName = "1_60_C001_4_C002";

            _stepText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_09") + arenaAwardTypeVO.tier;

            string itemContent = string.Empty;

            var awards = arenaAwardTypeVO.awards;

            for (int j = 0; j < awards.Count; j++)
            {
                itemContent += StringUtils.fmt("<img src=$<1> scale=0.5 />$<2>", awards[j].icon, awards[j].amount);

                if (j != awards.Count - 1)
                {
                    itemContent += " <color=#1F2648FF>+</color>";
                }
            }

            if (arenaAwardTypeVO.isCurrent)
            {
                UIUtils.SetSprite(_bg, "task_item_bg_02");
            }
            else
            {
                UIUtils.SetSprite(_bg, "task_item_bg_01");
            }

            _rankAwardText.text = itemContent;

            _rankObj.SetActive(true);
        }
    }
    #endregion
}
