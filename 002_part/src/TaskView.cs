/*
 * Drives the task dialog. Tasks are grouped by category, and one category at a time is shown in a
 * TableView for which this class is the data source. Left and right buttons cycle through the
 * categories with a slide animation, while dots under the title mark the current one. A per-second
 * tick shows the category's countdown, and the claim-all button is enabled only while some task in
 * any category is claimable. OnEnter, the view model's refresh event and an expired countdown all
 * reload the data and redraw everything from _currentIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class TaskView : Dialog,ITableViewDataSource
{
    /********************* 组件 ********************/
    public const string UI_RES_NAME = "TaskPanel";


    private UIButton _leftButton;
    private UIButton _rightButton;
    private UIButton _backButton;
    private UIButton _claimAllButton;
    private UIText _taskTypeText;
    private UIText _taskAmountText;
    private UIText _endTimeText;
    private ScrollRect _scrollView;
    private TableView _tableView;
    private Image _isClickBG;
    private GameObject _pointLayout;
    private GameObject _pointObj;
    private GameObject _bg;
    /// <summary>
    /// Hidden template row. Table cells are cloned from it, and its height is the fallback for rows
    /// that have not been built yet.
    /// </summary>
    private TaskItem _taskItem;


    private Dictionary<int, GameObject> _pointDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Row heights measured by built cells, keyed by row index. An entry is overwritten whenever
    /// its row is built again, including after a category switch.
    /// </summary>
    private Dictionary<int,float> _rowHeightsDic = new Dictionary<int, float>();


    private TaskViewModel _viewModel;
    private List<List<TaskVO>> _allTaskDatas;
    private List<TaskVO> _currentTaskTypeDatas;
    /// <summary>
    /// Row count reported to the table; it equals the current category's task count.
    /// </summary>
    private int _row; 
    private int _currentIndex;
    /// <summary>
    /// Blocks new category switches for 0.4 s, which is the length of the background sliding out
    /// and back at 0.2 s each way.
    /// </summary>
    private bool _isScrolling;

    public override void Init()
    {
        base.Init();
        InitComponent();
        _viewModel = Game.ViewModelManager.taskViewModel;
    }
    private void InitComponent()
    {
        _leftButton = uiComponents.buttons[0] as UIButton;
        _rightButton = uiComponents.buttons[1] as UIButton;
        _backButton = uiComponents.buttons[2] as UIButton;
        _backButton.buttonText.text = Game.LOC_TEXT("BTN_04");

        _claimAllButton = uiComponents.buttons[3] as UIButton;
        _claimAllButton.buttonText.text = Game.LOC_TEXT("BTN_56");

        _taskTypeText = uiComponents.texts[0] as UIText;
        _taskAmountText = uiComponents.texts[1] as UIText;
        _endTimeText = uiComponents.texts[2] as UIText;
       
        _scrollView = uiComponents.scrollRects[0];
        _tableView = _scrollView.gameObject.AddComponent<TableView>(); //任务列表View

        _pointLayout = uiComponents.objs[0];
        _pointObj = uiComponents.objs[1];   //小圆点
        _bg = uiComponents.objs[2];

        _taskItem = uiComponents.objs[3].AddComponent<TaskItem>(); //任务对象
        _taskItem.gameObject.SetActive(false);
        // Reparented to the dialog so the template sits outside the scroll content, where the live
        // cells are placed.
        _taskItem.transform.SetParent(transform,false);
    }

    /// <summary>
    /// 创建小圆点
    /// </summary>
    /// <param name="taskTypeCount"></param>
    private void CreateTeamPoint(int taskTypeCount)
    {
        // Slot 0 is always the layout's own dot. Slots 1 and up are clones made only when missing,
        // so repeated calls reuse them. For example, going from 3 categories to 2 keeps three dots
        // and shows two.
        _pointDic[0] = _pointObj;
        // With no categories, only the template dot is hidden; clones from earlier calls keep
        // their state.
        if (taskTypeCount==0)
        {
            _pointDic[0].gameObject.SetActive(false);
            return;
        }
            for (int i = 1; i < taskTypeCount; i++)
            {
                if (i >= _pointDic.Count)
                {
                var clone = Instantiate(_pointObj, _pointLayout.transform, false);
                _pointDic.Add(i, clone);
            }
        }
        // Dots that have a child (the selection marker) are hidden along with that marker. The
        // first taskTypeCount dots are then shown again, and RefreshPoint sets the marker
        // afterwards.
        foreach (KeyValuePair<int, GameObject> kv in _pointDic)
        {
            if (kv.Value.transform.childCount != 0)
            {
                kv.Value.gameObject.SetActive(false);
                kv.Value.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        for (int j = 0; j < taskTypeCount; j++)
        {
            GameObject go;
            if (_pointDic.TryGetValue(j, out go))
            {
                go.SetActive(true);
            }
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Regroups the actor's tasks before indexing. If _currentIndex is not below the new group
        // count, it goes back to the first category.
        _viewModel.GroupedActorTask(GameData.actor.tasks);
        _allTaskDatas = _viewModel.taskVOGroup;
        // The list must hold at least one category, since element _currentIndex is read right
        // after this check.
        if (_currentIndex >= _allTaskDatas.Count)
        {
            _currentIndex = 0;
        }
        _currentTaskTypeDatas = _allTaskDatas[_currentIndex];
        CreateTeamPoint(_allTaskDatas.Count);
        RefreshTaskViewByCurrentTaskType(_currentTaskTypeDatas);
        RefreshPoint(_currentIndex);
        RefreshClaimAllButton();

    }

    public override void OnExit()
    {
        base.OnExit();
        // Stopping the tick here keeps RefreshTimeItem from running while the dialog is closed.
        TickUtil.StopPerSecondTick(RefreshTimeItem);
        GameUtil.CleanHeroHeadWeaponSprites(gameObject);
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_backButton).onClick = OnClickBackButton;
        Game.SoundManager.Binder.BindGameObjectClickSound(_backButton.gameObject, "audio_fd_button_cancel");

        UIEventTrigger.Get(_claimAllButton).onClick = OnClickClaimAllButton;
        UIEventTrigger.Get(_leftButton).onClick = OnClickLeftButton;
        UIEventTrigger.Get(_rightButton).onClick = OnClickRightButton;
    
        // RemoveListener takes this handler off again, so it is not subscribed twice.
        _viewModel.RefreshTaskView += RefreshTaskDashboardCallBack; //注册收到服务器协议刷新任务界面
    }

  

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_backButton).onClick = null;
        UIEventTrigger.Get(_claimAllButton).onClick = null;
        UIEventTrigger.Get(_leftButton).onClick = null;
        UIEventTrigger.Get(_rightButton).onClick = null;
        _viewModel.RefreshTaskView -= RefreshTaskDashboardCallBack;
    }
    private void OnClickLeftButton(GameObject go)
    {
        // Ignores clicks while a slide is still running.
        if (_isScrolling)
        {
            return;
        }
        _isScrolling = true;
        Utils.SetTimeout(()=> { _isScrolling = false; }, 0.4f);
        // Wraps around: from the first category, this goes to the last one.
        if (_currentIndex <= 0)
        {
            _currentIndex = _allTaskDatas.Count - 1;
        }
        else
        {
            _currentIndex--;
        }
        _currentTaskTypeDatas = _allTaskDatas[_currentIndex];
        RefreshPoint(_currentIndex);

        // Direction 1 slides the panel toward positive x, and the rows are swapped only while the
        // panel is off screen.
        TaskAnimation(1,()=>
            { //进入动画完成后，刷新数据
                RefreshTaskViewByCurrentTaskType(_currentTaskTypeDatas);
            });
    }
    private void OnClickRightButton(GameObject go)
    {
        if (_isScrolling)
        {
            return;
        }
        _isScrolling = true;
        Utils.SetTimeout(() => { _isScrolling = false; }, 0.4f);
        // Wraps from the last category back to the first.
        if (_currentIndex >= _allTaskDatas.Count - 1)
        {
            _currentIndex = 0;
        }
        else
        {
            _currentIndex++;
        }
        _currentTaskTypeDatas = _allTaskDatas[_currentIndex];
        RefreshPoint(_currentIndex);

        // Direction -1 slides the panel toward negative x, so the new content enters from the
        // right.
        TaskAnimation(-1, () =>
        {  //进入动画完成后，刷新数据
            RefreshTaskViewByCurrentTaskType(_currentTaskTypeDatas);
        });
    }

    /// <summary>
    /// 刷新显示任务类型
    /// </summary>
    /// <param name="tasks"></param>
    private void RefreshTaskViewByCurrentTaskType(List<TaskVO> tasks)
    {
        // Counts tasks that are either claimed or ready to claim. For example, 5 tasks with 2
        // awarded and 1 completed show 3/5 after the localized label.
        int doneCount = 0;
        for (var i = 0; i < tasks.Count; i++)
        {
            if (tasks[i].status == GameConstant.TASK_STATUS_AWARDED || tasks[i].status == GameConstant.TASK_STATUS_COMPLETED)
            {
                doneCount++;
            }
        }
        // The category title comes from its first task's data, so the list must not be empty.
        var task = DataHelper.GetTask(tasks[0].taskId);
        _taskTypeText.text = task.name;
        _taskAmountText.text = string.Format("{0}{1}/{2}",Game.LOC_TEXT("TASK_VIEW_09"), doneCount, tasks.Count);
        // _row is set before RefreshTaskView so the table reads the new count.
        _row = tasks.Count;
        // Restarts the countdown for the newly shown category.
        RefreshTime();
        RefreshTaskView();
    }
    private void TaskAnimation(int direction, Action callBack)
    {
        var bgRect = _bg.GetComponent<RectTransform>();
        var titleRect = _taskTypeText.GetComponent<RectTransform>();
        // Moving by the full screen width plus 100 takes the panel wholly off screen; for example,
        // a width of 1080 gives 1180.
        float moveDistance = Screen.width + 100;
        var sequence = DOTween.Sequence();
        float duration = 0.2f;
        //背景动画
        sequence.Insert(0f, bgRect.DOAnchorPosX(direction * moveDistance, duration).OnComplete(() =>
        {
            // At 0.2 s the panel is off screen. The data callback runs, then the panel jumps to
            // the opposite side, so the tween that starts at 0.2 s slides it back to the centre
            // from there.
            callBack();
            bgRect.gameObject.SetActive(false);
            bgRect.anchoredPosition = new Vector2(-direction * moveDistance, bgRect.anchoredPosition.y);
            bgRect.gameObject.SetActive(true);
        }));
        // 在中间和结尾插入背景移动回中心动画
        sequence.Insert(duration, bgRect.DOAnchorPosX(0, duration));

        //title动画
        sequence.Insert(0.04f, titleRect.DOAnchorPosX(direction * moveDistance, duration).OnComplete(() =>
        {
            titleRect.gameObject.SetActive(false);
            titleRect.anchoredPosition = new Vector2(-direction * moveDistance, titleRect.anchoredPosition.y);
            titleRect.gameObject.SetActive(true);
        }));
        // 在中间和结尾插入title移动回中心动画
        sequence.Insert(duration+0.04f, titleRect.DOAnchorPosX(0, 0.2f));
    }
    private void RefreshPoint(int index)
    {
       

        // Child 0 of each dot is its selection marker; only the dot whose key equals index shows
        // it.
        foreach (KeyValuePair<int, GameObject> kv in _pointDic)
        {
            if (kv.Key == index)
            {
                kv.Value.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                kv.Value.transform.GetChild(0).gameObject.SetActive(false);
            }

        }
    }
    /// <summary>
    /// 刷新任务视图
    /// </summary>
    private void RefreshTaskView()
    {

        // The scroll position goes back to the top so a new category starts at its first row.
        _scrollView.verticalNormalizedPosition = 1f;
        // Reassigned on every refresh, after _row and _currentTaskTypeDatas hold the new category.
        _tableView.dataSource = this; 
    }

   
    /// <summary>
    /// 刷新当前“全部领取”按钮状态
    /// </summary>
    private void RefreshClaimAllButton()
    {
       // 如果有任意一个任务 status为2

        bool hasClaimable = false;
        // Scans every category, not just the one on screen. The break leaves only the inner loop,
        // which does not change the result.
        for (int i = 0; i <  _viewModel.taskVOGroup.Count; i++)
        {
            List<TaskVO> tasks =  _viewModel.taskVOGroup[i];
            for (int j = 0; j < tasks.Count; j++)
            {
                if (tasks[j].status == GameConstant.TASK_STATUS_COMPLETED)
                {
                    hasClaimable = true;
                    break;
                }
            }
        }
        if(hasClaimable)
        {
            // The trigger component is toggled instead of clearing its handler, so the handler set
            // in AddListener stays in place.
            if (_claimAllButton.GetComponent<UIEventTrigger>() != null)
            {
                _claimAllButton.GetComponent<UIEventTrigger>().enabled = true;
            }
            // Passing true includes inactive children, so hidden parts of the button are also
            // greyed or restored.
            foreach (MaskableGraphic image in _claimAllButton.GetComponentsInChildren<MaskableGraphic>(true))
            {
                UIUtils.UnGreyImage(image);
            }
        }
        else
        {
            if (_claimAllButton.GetComponent<UIEventTrigger>() != null)
            {
                _claimAllButton.GetComponent<UIEventTrigger>().enabled = false;
            }
            
            foreach (MaskableGraphic image in _claimAllButton.GetComponentsInChildren<MaskableGraphic>(true))
            {
                UIUtils.DarkImage(image);
            }
        }

       
    }
    /// <summary>
    /// 刷新任务界面
    /// </summary>
    private void RefreshTaskDashboardCallBack()
    {
        // Handler for the view model's refresh event. It keeps _currentIndex while it is still
        // valid after the tasks are regrouped, else goes back to the first category.
        _viewModel.GroupedActorTask(GameData.actor.tasks);
        _allTaskDatas = _viewModel.taskVOGroup;
        if (_currentIndex >= _allTaskDatas.Count)
        {
            _currentIndex = 0;
        }
        _currentTaskTypeDatas = _allTaskDatas[_currentIndex];
        Log.Debug("刷新任务界面");
        // The dots are rebuilt because the category count can change after regrouping.
        CreateTeamPoint(_allTaskDatas.Count);
        RefreshPoint(_currentIndex);
        RefreshTaskViewByCurrentTaskType(_currentTaskTypeDatas);
        RefreshClaimAllButton();
    }

    private void OnClickBackButton(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// 一键领取所有已完成任务
    /// </summary>
    /// <param name="go"></param>
    private void OnClickClaimAllButton(GameObject go)
    {
        // Awards of all claimable tasks are gathered first and shown in the confirmation panel.
        // The claim request is sent only when that panel's blue button is pressed.
        List<AwardVO>  awardVoList = _viewModel.GetAllCompleteTaskAwards();
        // 打开一键领取面板
        ClaimAllRewardView claimAllRewardView = Game.ViewManager.ShowView<ClaimAllRewardView>(awardVoList);
        claimAllRewardView.SetBlueBtnHandler(() =>
        {
            // When the claim finishes, the confirmation panel closes and the success panel opens.
            _viewModel.ClaimAllTaskAward(()=>
            {
                Game.ViewManager.CloseView<ClaimAllRewardView>();
                Game.ViewManager.ShowView<ClaimSuccessView>();

            });
        });
    }

    #region ITableViewDataSource 

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return _row;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return GetCellHeightByRow(row);
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // Reuses a cell when the table has one for the template's identifier. Otherwise a clone of
        // the hidden template is made, placed in the scroll content, activated and initialized
        // once.
        TaskItem cell = tableView.GetReusableCell(_taskItem.reuseIdentifier) as TaskItem;
        if (cell == null)
        {
            cell = Instantiate(_taskItem);
            cell.transform.SetParent(_scrollView.content, false);
            cell.transform.localScale = Vector3.one;
            cell.gameObject.SetActive(true);
            cell.InitComponent();
        }
        cell.name = "taskItem" + row;
        cell.UpdateTaskItem(_currentTaskTypeDatas[row]);
        // The height is known only after UpdateTaskItem has measured the description. It is stored
        // here, and the table is told that the row's size changed.
        _rowHeightsDic[row] = cell.height;
        tableView.NotifyCellDimensionsChanged(row);

        return cell;
    }

    #endregion
    private float GetCellHeightByRow(int row)
    {
        if(_rowHeightsDic.ContainsKey(row) )
        {
            return _rowHeightsDic[row];
        }
        // Rows not yet built use the template's height, which stays at its base value because the
        // template is never filled in this view.
        return _taskItem.height;
    }
    /// <summary>
    /// 刷新单个任务时间
    /// </summary>
    private void RefreshTime()
    {
        // Stopping first keeps a single per-second tick registered however often categories
        // change. The direct call fills the text before the first tick.
        TickUtil.StopPerSecondTick(RefreshTimeItem);
        RefreshTimeItem();
        TickUtil.TickPerSecond(RefreshTimeItem);
    }
    private void RefreshTimeItem()
    {

        long totalTimeMillisecond = 0;
        long endTimeMillisecond = 0;
        // The countdown is taken from the category's first task.
        if (_currentTaskTypeDatas[0].type == GameConstant.TASK_TYPE_DAILY)  //当前类型为每日任务（刷新时间为零点）
        {
            totalTimeMillisecond = (long)_viewModel.RemainingTime().TotalMilliseconds;
        }
        else//非每日任务
        {
            // Non-daily tasks end at acceptTime plus endTime in server milliseconds. For example,
            // accepted at 1,000,000 with endTime 3,600,000 and server time 4,000,000, this leaves
            // 600,000 ms.
            endTimeMillisecond =  _currentTaskTypeDatas[0].acceptTime + _currentTaskTypeDatas[0].endTime;
            totalTimeMillisecond = endTimeMillisecond - TimeUtil.ServerMilliseconds;
		}
		// An expired countdown shows zero and asks the view model to reload. When the reload
		// completes, the view returns to the first category and is redrawn.
		if(totalTimeMillisecond <= 0)
        {
            totalTimeMillisecond = 0;
            _viewModel.RefreshTaskDashboard(()=> {
                _allTaskDatas = _viewModel.taskVOGroup;
                _currentIndex = 0;
                _currentTaskTypeDatas = _allTaskDatas[_currentIndex];
                CreateTeamPoint(_allTaskDatas.Count);
                RefreshTaskViewByCurrentTaskType(_currentTaskTypeDatas);
                RefreshPoint(_currentIndex);
            });
        }
        string formatResult = TimeUtil.FormatCountdown(totalTimeMillisecond);
        _endTimeText.text = Game.LOC_TEXT("TASK_VIEW_03", formatResult);
    }

  
}
