/*
 * Shows the player's mail as pages, one page per list in the view model's actorMailGroups, with a
 * row of page dots and left/right buttons that wrap around. OnEnter takes the groups, builds one
 * dot per group and shows page 0. RefreshMailView then points the table view at the current
 * group's mails, whose count and items feed the ITableViewDataSource methods. Changing page slides
 * the background and title off-screen with DOTween, and the page content is rebuilt once the
 * slide-out finishes. The claim-all button is greyed when no mail in the view model holds a
 * reward, and opens a confirmation view that collects every attachment.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainMailView : Dialog, ITableViewDataSource
{
    public const string UI_RES_NAME = "MainMailPanel";
    private UIText _titleText;
    private UIText _notHaveMailText;
    private UIButton _backBtn;
    private UIButton _claimAllBtn;
    private UIButton _leftButton;
    private UIButton _rightButton;
    private TableView _tableView;
    private ScrollRect _scrollView;
    private MailItem _mailItem;
    private GameObject _pointLayout;
    private GameObject _pointObj;
    private GameObject _bg;
    private GameObject _notHaveMail;

    private MainMailViewModel _viewModel;

    /// <summary>
    /// Shares the view model's list; _currentIndex must stay a valid index into it, because
    /// RefreshMailView reads _actorMailGroups[_currentIndex] directly.
    /// </summary>
    List<List<ActorMail>> _actorMailGroups;
    List<ActorMail> _currentActorMails;
    private int _currentIndex = 0;
    /// <summary>
    /// Row count cached by RefreshMailView and handed to the table view through
    /// GetNumberOfRowsForTableView.
    /// </summary>
    private int _count = 0;

    /// <summary>
    /// Page dots keyed by page index. Key 0 is always the template _pointObj itself, and later keys
    /// are clones that are kept and reused across entries.
    /// </summary>
    private Dictionary<int, GameObject> _pointDic = new Dictionary<int, GameObject>();

    public override void Init()
    {
        base.Init();
        InitComponent();

        _viewModel = Game.ViewModelManager.mainMailViewModel;
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0] as UIText;
        _notHaveMailText = uiComponents.texts[1] as UIText;
        _notHaveMailText.text = Game.LOC_TEXT("MAIL_VIEW_03");
        _backBtn = uiComponents.buttons[0] as UIButton;
        _claimAllBtn = uiComponents.buttons[1] as UIButton;
        _leftButton = uiComponents.buttons[2] as UIButton;
        _rightButton = uiComponents.buttons[3] as UIButton;
        _scrollView = uiComponents.scrollRects[0];
        _tableView = _scrollView.GetComponent<TableView>();
        _pointLayout = uiComponents.objs[0];
        _pointObj = uiComponents.objs[1];
        // The MailItem on objs[2] is only a template. It is hidden and moved under this view, so
        // only the clones made in GetCellForRowInTableView appear in the list.
        _mailItem = uiComponents.objs[2].AddComponent<MailItem>();
        _mailItem.InitComponent();
        _bg = uiComponents.objs[3];
        _notHaveMail = uiComponents.objs[4];
        _mailItem.gameObject.SetActive(false);
        _mailItem.transform.SetParent(transform, false);
        _backBtn.buttonText.text = Game.LOC_TEXT("BTN_04");
        _claimAllBtn.buttonText.text = Game.LOC_TEXT("BTN_56");

    }

    public override void OnEnter()
    {
        base.OnEnter();
        _actorMailGroups = _viewModel.actorMailGroups;
        // Must run before RefreshMailView, because RefreshPoint walks _pointDic to highlight the
        // current dot.
        CreateTeamPoint(_actorMailGroups.Count);
        _currentIndex = 0;
        RefreshMailView();
    }

    private void CreateTeamPoint(int groupCount)
    {
        _pointDic[0] = _pointObj;

        if(groupCount == 0)
        {
            _pointDic[0].gameObject.SetActive(false);
            return;
        }

        // Starts at 1 because key 0 is the template. Clones are made only for keys the dictionary
        // lacks. For example, a first entry with 3 groups adds keys 1 and 2, and a later entry
        // with 2 groups adds none.
        for (int i = 1; i < groupCount; i++)
        {
            if (i >= _pointDic.Count)
            {
                GameObject newPoint = GameObject.Instantiate(_pointObj, _pointLayout.transform, false);
                _pointDic.Add(i, newPoint);
            }
        }

        // Hides every dot and its highlight first; only the first groupCount are shown again
        // below, so surplus dots from an earlier, larger group count stay hidden.
        foreach (var item in _pointDic)
        {
            if (item.Value.transform.childCount != 0)
            {
                item.Value.gameObject.SetActive(false);
                item.Value.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < groupCount; i++)
        {
            GameObject point;
            if (_pointDic.TryGetValue(i, out point))
            {
                point.SetActive(true);
            }
        }

    }

    private void RefreshMailView()
    {
        // Every refresh recomputes all page state from _currentIndex. This covers the claim
        // button, the highlighted dot, the title, the empty-page notice and the row data.
        _currentActorMails = _actorMailGroups[_currentIndex];
        RefreshClaimButton();
        RefreshPoint(_currentIndex);
        RefreshTitle();
        Log.Debug("showMailData:", JSON.Encode(_currentActorMails));
        if (_currentActorMails.Count == 0)
        {
            _notHaveMail.SetActive(true);
        }
        else
        {
            _notHaveMail.SetActive(false);
        }

        _count = _currentActorMails.Count;
        // Set last, so the table's row queries see the updated _count and _currentActorMails.
        _tableView.dataSource = this;;
    }

    private void RefreshClaimButton()
    {
        bool hasReward = false;
        // Scans all mails in _viewModel.actorMails, not just the current page, so the button state
        // is the same on every page.
        for (int i = 0; i < _viewModel.actorMails.Count; i++)
        {
            var actorMail = _viewModel.actorMails[i];
            if (actorMail.attachmentStatus == (int)AttachmentStatus.REWARD)
            {
                hasReward = true;
                break;
            }
        }
        if (hasReward)
        {
            if (_claimAllBtn.GetComponent<UIEventTrigger>() != null)
            {
                _claimAllBtn.GetComponent<UIEventTrigger>().enabled = true;
            }
            var setGray = _claimAllBtn.GetComponentsInChildren<MaskableGraphic>(true);
            foreach (var item in setGray)
            {
                item.UnGreyImage();
            }
        }
        else
        {
            if (_claimAllBtn.GetComponent<UIEventTrigger>() != null)
            {
                _claimAllBtn.GetComponent<UIEventTrigger>().enabled = false;
            }
            var setGray = _claimAllBtn.GetComponentsInChildren<MaskableGraphic>(true);
            foreach (var item in setGray)
            {
                item.DarkImage();
            }
        }
    }

    private void RefreshTitle()
    {
        // Only indices 0 and 1 have title keys; on any other index the previous title text stays.
        if(_currentIndex == 0)
        {
            _titleText.text = Game.LOC_TEXT("MAIL_VIEW_01");
        }
        if(_currentIndex == 1)
        {
            _titleText.text = Game.LOC_TEXT("MAIL_VIEW_02");
        }
    }

    private void RefreshPoint(int index)
    {
        foreach (var item in _pointDic)
        {
            if(item.Key == index)
            {
                item.Value.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                item.Value.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_backBtn).onClick = OnClickBack;
        Game.SoundManager.Binder.BindGameObjectClickSound(_backBtn.gameObject, "audio_fd_button_cancel");
        UIEventTrigger.Get(_claimAllBtn).onClick = OnClickClaim;
        UIEventTrigger.Get(_leftButton).onClick = OnClickLeft;
        UIEventTrigger.Get(_rightButton).onClick = OnClickRight;

        // Lets the view model redraw the current page, for example after attachments change.
        // RemoveListener detaches it again.
        _viewModel.RefreshMailView += RefreshMailView;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_backBtn).onClick = null;
        UIEventTrigger.Get(_claimAllBtn).onClick = null;
        UIEventTrigger.Get(_leftButton).onClick = null;
        UIEventTrigger.Get(_rightButton).onClick = null;
        _viewModel.RefreshMailView -= RefreshMailView;
    }

    private void OnClickBack(GameObject go)
    {
        Close();
    }

    private void OnClickClaim(GameObject go)
    {
        List<MailAwardVO> attachmentAwards = _viewModel.GetAllAttachmentAwards();
        // The awards are gathered first and listed in ClaimAllRewardView. Its blue button calls
        // PickAllAttachments, whose callback closes that view and opens ClaimSuccessView.
        Game.ViewManager.ShowView<ClaimAllRewardView>(attachmentAwards).SetBlueBtnHandler(()
            =>{
                    _viewModel.PickAllAttachments(()
                                =>
                            {
                                    Game.ViewManager.CloseView<ClaimAllRewardView>();
                                    Game.ViewManager.ShowView<ClaimSuccessView>();
                                });
            });
    }

    private void OnClickLeft(GameObject go)
    {
        // Wraps around. With 3 groups, pressing left on page 0 goes to page 2, and pressing right
        // on page 2 goes back to page 0.
        if (_currentIndex <= 0)
        {
            _currentIndex = _actorMailGroups.Count - 1;
        }
        else
        {
            _currentIndex--;
        }
        // The index changes before the animation starts, but RefreshMailView only runs as the
        // completion callback once the old page has slid out.
        MoveAnimation(1, RefreshMailView);
    }

    private void OnClickRight(GameObject go)
    {
        if (_currentIndex >= _actorMailGroups.Count - 1)
        {
            _currentIndex = 0;
        }
        else
        {
            _currentIndex++;
        }
        MoveAnimation(-1, RefreshMailView);
    }

    private void MoveAnimation(int direction, System.Action callBack)
    {
        RectTransform bgRect = _bg.GetComponent<RectTransform>();
        RectTransform titleRect = _titleText.GetComponent<RectTransform>();
        // Moves the panel beyond the screen width. On a 1080-wide screen, a left click slides bg
        // to x = 1180 over 0.2 s. It then jumps to -1180 and slides back to 0 by 0.4 s.
        float moveDistance = Screen.width + 100;
        var sequence = DOTween.Sequence();
        var duration = 0.2f;
        // Refreshing inside OnComplete swaps the content while it is off-screen, before the slide
        // back in starts at time = duration.
        sequence.Insert(0, ShortcutExtensions46.DOAnchorPosX(bgRect, direction * moveDistance, duration, false)
        .OnComplete(()=>{
            callBack();
            bgRect.gameObject.SetActive(false);
            bgRect.anchoredPosition = new Vector2(-1 * direction * moveDistance, bgRect.anchoredPosition.y);
            bgRect.gameObject.SetActive(true);
        }));
        sequence.Insert(duration, ShortcutExtensions46.DOAnchorPosX(bgRect, 0, duration, false));

        // The title follows the same path 0.04 s behind the background. Its jump to the opposite
        // side happens in its own OnComplete, and it settles at 0.44 s.
        sequence.Insert(0.04f, ShortcutExtensions46.DOAnchorPosX(titleRect, direction * moveDistance, duration, false)
        .OnComplete(() => {

            titleRect.gameObject.SetActive(false);
            titleRect.anchoredPosition = new Vector2(-1 * direction * moveDistance, titleRect.anchoredPosition.y);
            titleRect.gameObject.SetActive(true);
        }));
        sequence.Insert(duration + 0.04f, ShortcutExtensions46.DOAnchorPosX(titleRect, 0, 0.2f, false));
    }



    
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return _count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every mail row uses a fixed height of 240.
        return 240;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // Reuses a pooled cell if the table has one. Otherwise it clones the hidden template,
        // places the clone under the scroll content, activates it and runs its InitComponent.
        MailItem item = tableView.GetReusableCell(_mailItem.reuseIdentifier) as MailItem;
        if (item == null)
        {
            item = Instantiate<MailItem>(_mailItem);
            item.transform.SetParent(_scrollView.content, false);
            item.transform.localScale = Vector3.one;
            item.gameObject.SetActive(true);
            item.InitComponent();
        }

        // Cells are renamed by row, since reused cells keep the name from their earlier row until
        // this point.
        item.name = "mailItem" + row;
        // Row indexes the current page's list, which stays within range while the table asks for
        // no more than _count rows.
        item.UpdateMailItem(_currentActorMails[row]);
        return item;
    }
}
