/*
 * A dialog listing daily check-in rewards in rows of five, inside a TableView. OnEnter sets the
 * day-count title, fetches the rewards, computes the row count, scrolls to the top and then binds
 * the table. Confirm claims the day when allowed, closes, and shows any awards that were granted.
 * Each exit posts a "CHECKIN_VIEW_CLOSE" notification on the actor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheckInView : Dialog, ITableViewDataSource
{
    public const string UI_RES_NAME = "CheckInPanel";
    private UIText _titleText;
    private UIButton _confirmButton;
    private CheckInCell _checkInCell;
    private ScrollRect _scrollView;
    private TableView _tableView;
    private List<CheckInVO> _checkInDatas;
    private CheckInViewModel _viewModel;
    private int _row;

    public CheckInView()
    {
    }

    public override void Init()
    {
        base.Init();
        _viewModel = Game.ViewModelManager.checkInViewModel;
        InitComponent();
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0] as UIText;
        _confirmButton = uiComponents.buttons[0] as UIButton;
        _confirmButton.buttonText.text = Game.LOC_TEXT("BTN_12");
        // The template row is parented to the dialog, not the scroll content, and hidden, so it is
        // never laid out as a row.
        _checkInCell = uiComponents.objs[0].AddComponent<CheckInCell>();
        _scrollView = uiComponents.scrollRects[0];
        _tableView = _scrollView.gameObject.AddComponent<TableView>();
        _checkInCell.Initialize();
        _checkInCell.transform.SetParent(transform);
        _checkInCell.gameObject.SetActive(false);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        RefreshTitleText();
        _checkInDatas = _viewModel.GetCheckInData();
        // Computed before the data source is set, because the table asks for the row count as soon
        // as it is bound.
        _row = GetRowByCheckInData(_checkInDatas);
        // A value of 1 is the top of the list.
        _scrollView.verticalNormalizedPosition = 1;
        _tableView.dataSource = this;
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_confirmButton).onClick = OnClickConfirmButton;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
    }

    public override void OnExit()
    {
        base.OnExit();
        // Posted on every exit, whether or not a claim happened.
        GameData.actor.Notify("CHECKIN_VIEW_CLOSE", null);
    }

    public override void OnExitComplete()
    {
        base.OnExitComplete();
    }

    void OnClickConfirmButton(GameObject gameObject)
    {
        bool canCheckIn = _viewModel.CheckCanCheckIn();
        if (canCheckIn)
        {
            // The dialog closes before any award popup.
            _viewModel.ClaimCheckIn(_viewModel.checkDay, (vos)=> {
                Close(null);
                // No awards popup appears when the claim returns nothing.
                if (!Utils.IsEmpty(vos))
                {
                    GameUtil.ShowCombatAwards(vos);
                }
            });
        }
        else
        {
            // When no check-in is available, confirm just closes.
            Close(null);
        }
    }

    private void RefreshTitleText()
    {
        if (GameData.actor.checkInRecord != null)
        {
            // Counts run in cycles of 30. A nonzero multiple shows 0 once the record time has
            // passed server time, and 30 until then. Examples: 45 shows 15; 60 with a future time
            // shows 30; 0 falls to the else branch and shows 0.
            if (GameData.actor.checkInRecord.value % 30 == 0 && GameData.actor.checkInRecord.value != 0)
            {
                if (GameData.actor.checkInRecord.time < TimeUtil.ServerMilliseconds)
                {
                    _titleText.text = Game.LOC_TEXT("CHECK_IN_VIEW_01", 0);
                }
                else
                {
                    _titleText.text = Game.LOC_TEXT("CHECK_IN_VIEW_01", 30);
                }
            }
            else
            {
                _titleText.text = Game.LOC_TEXT("CHECK_IN_VIEW_01", GameData.actor.checkInRecord.value % 30);
            }
        }
        else
        {
            _titleText.text = Game.LOC_TEXT("CHECK_IN_VIEW_01", 0);
        }
    }

    private int GetRowByCheckInData(List<CheckInVO> checkInData)
    {
        // Example: 31 rewards give ceil(6.2) = 7 rows, and 0 rewards give 0 rows.
        return (int)Math.Ceiling(checkInData.Count / 5.0d);
    }

    private List<CheckInVO> GetCheckInDataByRow(int row)
    {
        List<CheckInVO> rowData = new List<CheckInVO>();
        // Row 2 covers indices 10 to 14. The last row can be short: with 31 rewards, row 6 holds
        // only index 30.
        int startIndex = row * 5;
        for (int i = startIndex; i < startIndex + 5; i++)
        {
            if (i < _checkInDatas.Count)
            {
                rowData.Add(_checkInDatas[i]);
            }
        }
        return rowData;
    }

    //每行高
    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Fixed row height of 208 units.
        return 208.0f;
    }
    //每列数
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return _row;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        CheckInCell cell = tableView.GetReusableCell(_checkInCell.reuseIdentifier) as CheckInCell;
        if (cell == null)
        {
            cell = Instantiate(_checkInCell);
            cell.transform.SetParent(_scrollView.content, false);
            cell.transform.localScale = Vector3.one;
            cell.gameObject.SetActive(true);
            cell.Initialize();
        }
        cell.name = "checkInCell" + row;
        // A new list is built on each call, and the cell hides the slots it does not fill.
        List<CheckInVO> cellData = GetCheckInDataByRow(row);
        cell.UpdateCheckInCell(cellData);
        return cell;
    }
}
