/*
 * A full-screen list of the chapters of one chain challenge, shown in a TableView that clones a
 * hidden template cell. OnEnter takes the ChainChallengeVO from data, loads its chapters from the
 * view model and sets the title. It then opens the team, top-bar and main-button views, fades in,
 * and finally makes itself the table's data source.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChainChallengeChapterView : BaseView, ITableViewDataSource
{
    public const string UI_RES_NAME = "ChainChallengeChapterPanel";

    private Image _bg;
    private UIText _titleText;
    private UIButton _modelBtn;
    private ScrollRect _scrollRect;
    private TableView _tableView;
    private GameObject _chainChapterItemObj;
    private ChainChapterItem _chainChapterItem;

    private ChainChallengeViewModel _viewModel;
    private ChainChallengeVO _chainChallengeVO;
    private List<ChainChapterVO> _chainChapterVos;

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
        _chainChapterItemObj = uiComponents.objs[0];
        // The prefab object becomes the template: it gets a ChainChapterItem, is initialised and
        // is then hidden. Rows are only ever Instantiate copies of it.
        _chainChapterItem = _chainChapterItemObj.gameObject.AddComponent<ChainChapterItem>();
        _chainChapterItem.InitComponent();
        _chainChapterItem.transform.SetParent(_scrollRect.transform);
        _chainChapterItem.gameObject.SetActive(false);
        _tableView = _scrollRect.gameObject.AddComponent<TableView>();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // With null data, the chapter list and title from the previous entry stay in use.
        if (data != null)
        {
            _chainChallengeVO = data as ChainChallengeVO;
            _chainChapterVos = _viewModel.GetChainChapterVos(_chainChallengeVO.chainChallengeId);
            _titleText.text = _chainChallengeVO.name;
        }
        // Paired with SetLucidSprite in OnExit, which releases the background again.
        UIUtils.SetOnceSprite(_bg, "bg_13");
        Game.ViewManager.ShowView<CombatTeamsView>(null, false, true);
        Game.ViewManager.ShowView<ChainChallengeChapterTopView>(null, false, true);
        Game.ViewManager.ShowView<MainButtonView>(null, false, true);
        Fade(1, 0.5f, () => {
		});
        // Set last, after the chapter list is loaded, because the table reads its row count from
        // this view.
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
        // Every row is a fixed 314 units, whatever its content.
        return 314.0f;
    }
    //每列数
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return _chainChapterVos.Count;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // A pooled cell is reused when one exists. Otherwise a clone is parented under the scroll
        // content with local layout and unit scale.
        ChainChapterItem cell = tableView.GetReusableCell(_chainChapterItem.reuseIdentifier) as ChainChapterItem;
        if (cell == null)
        {
            cell = Instantiate(_chainChapterItem);
            cell.transform.SetParent(_scrollRect.content, false);
            cell.transform.localScale = Vector3.one;
            cell.InitComponent();
            cell.gameObject.SetActive(true);
        }
        // The row index in the name only marks cells in the hierarchy; reuse changes it.
        cell.name = "chainChapterItem" + row;
        cell.UpdateItem(_chainChapterVos[row]);
        return cell;
    }
}
