/*
 * The top-level list of chain challenges for a mode, drawn through a TableView of cloned
 * ChainChallengeItem cells. The template cell is taken from the prefab and hidden. Each entry
 * reloads the challenge list, opens the companion team, top-bar and main-button views, fades in
 * and binds the table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChainChallengeView : BaseView, ITableViewDataSource
{
    public const string UI_RES_NAME = "ChainChallengePanel";

    private Image _bg;
    private UIText _titleText;
    private UIButton _modelBtn;
    private ScrollRect _scrollRect;
    private TableView _tableView;
    private GameObject _chainChallengeItemObj;
    private ChainChallengeItem _chainChallengeItem;

    private ChainChallengeViewModel _viewModel;
    private List<ChainChallengeVO> _chainChallengeVos;
    /// <summary>
    /// Mode passed to GetChainChallengeVos; nothing here changes it from 1.
    /// </summary>
    private int _model = 1;

    public override void Init()
    {
        base.Init();
        InitComponent();
        _viewModel = Game.ViewModelManager.chainChallengeViewModel;
    }

    private void InitComponent()
    {
        _bg = uiComponents.images[0];
        _titleText = uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("CHAIN_CHALLENGE_01");
        _modelBtn = uiComponents.buttons[0] as UIButton;
        _scrollRect = uiComponents.scrollRects[0];
        _chainChallengeItemObj = uiComponents.objs[0];
        // The template is given its component and click handler once and kept hidden; rows are
        // copies of it.
        _chainChallengeItem = _chainChallengeItemObj.gameObject.AddComponent<ChainChallengeItem>();
        _chainChallengeItem.InitComponent();
        _chainChallengeItem.transform.SetParent(_scrollRect.transform);
        _chainChallengeItem.gameObject.SetActive(false);
        _tableView = _scrollRect.gameObject.AddComponent<TableView>();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        UIUtils.SetOnceSprite(_bg, "bg_13");
        Game.ViewManager.ShowView<CombatTeamsView>(null, false, true);
        Game.ViewManager.ShowView<ChainChallengeTopView>(null, false, true);
        Game.ViewManager.ShowView<MainButtonView>(null, false, true);
        // Reloaded on every entry, so statuses are current each time the view opens.
        _chainChallengeVos = _viewModel.GetChainChallengeVos(_model);
        Fade(1, 0.5f, () => {
		});
        _tableView.dataSource = this;
    }

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
    }

    public override void OnExit()
    {
        base.OnExit();
        UIUtils.SetLucidSprite(_bg);
    }

    //每行高
    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Fixed row height of 330 units.
        return 330.0f;
    }
    //每列数
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return _chainChallengeVos.Count;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // Pooled cells are reused; a clone is made only when none is free.
        ChainChallengeItem cell = tableView.GetReusableCell(_chainChallengeItem.reuseIdentifier) as ChainChallengeItem;
        if (cell == null)
        {
            cell = Instantiate(_chainChallengeItem);
            cell.transform.SetParent(_scrollRect.content, false);
            cell.transform.localScale = Vector3.one;
            cell.InitComponent();
            cell.gameObject.SetActive(true);
        }
        cell.name = "chainChallengeItem" + row;
        // Rebinding sets the name, the badge and the challenge used by the click handler.
        cell.UpdateItem(_chainChallengeVos[row]);
        return cell;
    }
}
