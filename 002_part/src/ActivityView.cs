/*
 * Shows a carousel of activity banners for the entries in the activity view model's list, sorted
 * by event sn, with one indicator dot per entry. On entering, it builds the dots, starts loading
 * every banner sprite into a cache keyed by the event's image URL template, and shows page 0. The
 * left and right buttons and quick horizontal swipes move the page index with wrap-around. Each
 * move slides the panel off-screen and back, and the image and highlighted dot are swapped while
 * the panel is hidden. Tapping the banner follows the current event's path unless a drag is in
 * progress, and leaving destroys the cached textures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActivityView : Dialog
{
    public const string UI_RES_NAME = "ActivityPanel";

    /// <summary>
    /// Indicator dots by page index; key 0 is the template object from the layout and higher keys
    /// are clones, which persist across visits and are reused.
    /// </summary>
    private Dictionary<int, GameObject> _pointDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Loaded banner sprites keyed by the raw imageUrl template, not the language-formatted URL, so
    /// lookups in RefreshActivityImage match what CreateActivitySprite stores.
    /// </summary>
    private Dictionary<string, Sprite> _spriteDic = new Dictionary<string, Sprite>();

    private UIButton _leftButton;
    private UIButton _rightButton;
    private UIButton _confirmButton;
    private GameObject _pointLayout;
    private GameObject _pointObj;
    private GameObject _activityGO;

    private UIText _titleText;

    private ActivityViewModel _viewModel;

    private List<ActorEvent> _actorEvents; //需要显示的活动集合
    private ActorEvent _currentActorEvent; //当前活动
    private int _currentPageIndex; //_actorEvents集合中的下标

    /// <summary>
    /// Time.time at drag start, compared with delayTime in OnEndDrag so only quick flicks change
    /// the page.
    /// </summary>
    private float _startTime;
    public float delayTime = 0.5f; //滑动时限，超过该时限则不会滑动图片
    public float _startPosX;
    public float _endPosX;
    public float distance = 100; //滑动的最短距离

    private bool _isDrag; //是否正在拖动
    private bool _isScrolling; //是否正在切换滚动

    public override void Init()
    {
        base.Init();
        InitComponent();

        _viewModel = Game.ViewModelManager.activityViewModel;
    }

    private void InitComponent()
    {
        _leftButton = uiComponents.buttons[0] as UIButton;
        _rightButton = uiComponents.buttons[1] as UIButton;
        _confirmButton = uiComponents.buttons[2] as UIButton;
        _pointLayout = uiComponents.objs[0];
        _pointObj = uiComponents.objs[1];
        _activityGO = uiComponents.objs[2];

        _titleText = uiComponents.texts[0] as UIText;

        _titleText.text = Game.LOC_TEXT("MAIN_CITY_VIEW_01");
        _confirmButton.buttonText.text = Game.LOC_TEXT("BTN_01");
    }

    public override void OnEnter()
    {
        base.OnEnter();

        _actorEvents = _viewModel.actorEvents;
        // Orders pages by ascending event sn; List.Sort reorders the list the view model returned
        // in place.
        _actorEvents.Sort((item1, item2) => { return item1.@event.sn.CompareTo(item2.@event.sn); });
 
        // Dots must exist before RefreshPoint runs, and preloading every sprite first means later
        // pages may already be cached when reached.
        CreatePoint();
        CreateAllActivitySprite();
        _currentPageIndex = 0;
        _currentActorEvent = _actorEvents[_currentPageIndex];
        RefreshActivityImage(_currentActorEvent);
        RefreshPoint(_currentPageIndex);
    }

    public override void OnExit()
    {
        base.OnExit();
        ClearTexture();
        GameData.actor.Notify("ACTIVITY_VIEW_CLOSE");
    }

    #region Listener

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_confirmButton).onClick = OnClickConfirmButton;
        UIEventTrigger.Get(_leftButton).onClick = OnClickLeftButton;
        UIEventTrigger.Get(_rightButton).onClick = OnClickRightButton;
        UIEventTrigger.Get(_activityGO).onBeginDrag = OnBeginDrag;
        UIEventTrigger.Get(_activityGO).onEndDrag = OnEndDrag;
        UIEventListener.Get(_activityGO).onClick = OnClickActivityImage;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_confirmButton).onClick = null;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="go"></param>
    private void OnClickConfirmButton(GameObject go)
    {
        Close();
    }

    #endregion

    private void CreatePoint()
    {
        // The template dot itself serves as page 0's dot, so clones are needed only for pages 1
        // and up.
        _pointDic[0] = _pointObj;
        if (_actorEvents == null)
        {
            _pointDic[0].SetActive(false);
            return;
        }

        for (var i = 1; i < _actorEvents.Count; i++)
        {
            // Creates a clone only for an index not yet in the dictionary; e.g. a first visit with
            // 3 events adds keys 1 and 2, and a later visit with 2 events creates none.
            if (i >= _pointDic.Count)
            {
                var point = UnityEngine.Object.Instantiate(_pointObj, _pointLayout.transform, false);
                _pointDic[i] = point;
            }
        }

        // Hides every dot that has a child, along with that child (the highlight), so dots left
        // over from a longer list stay hidden.
        foreach (var pair in _pointDic)
        {
            if (pair.Value.transform.childCount != 0)
            {
                pair.Value.SetActive(false);
                pair.Value.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        // Re-shows just the first Count dots; with 2 events, keys 0 and 1 appear and key 2 stays
        // hidden.
        for (var i = 0; i < _actorEvents.Count; i++)
        {
            GameObject go = null;
            if (_pointDic.TryGetValue(i, out go))
            {
                go.SetActive(true);
            }
        }
    }

    private void RefreshPoint(int index)
    {
        foreach (var pair in _pointDic)
        {
            // Activates the first child of the dot whose key equals index and deactivates it on
            // every other dot, so each dot needs at least one child.
            if (pair.Key == index)
            {
                pair.Value.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                pair.Value.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    private void RefreshActivityImage(ActorEvent actorEvent)
    {
        var components = _activityGO.GetComponent<UIComponents>();
        var loadingObj = components.objs[0];
        var activityImage = components.images[0];
        // Hides the image and shows the loading object until a sprite is available, either at once
        // from the cache or when the load callback fires.
        activityImage.gameObject.SetActive(false);
        loadingObj.SetActive(true);
        Sprite sprite;
        if (_spriteDic.TryGetValue(actorEvent.@event.imageUrl, out sprite))
        {
            activityImage.sprite = sprite;
            activityImage.gameObject.SetActive(true);
            loadingObj.gameObject.SetActive(false);
        }
        else
        {
            // Not cached yet: starts another load whose callback stores the sprite in the cache
            // and then fills the image and hides the loading object.
            CreateActivitySprite(actorEvent, (loadedSprite) =>
            {
                activityImage.sprite = loadedSprite;
                activityImage.gameObject.SetActive(true);
                loadingObj.gameObject.SetActive(false);
            });
        }
    }

    private void CreateAllActivitySprite()
    {
        if (_actorEvents != null)
            for (var i = 0; i < _actorEvents.Count; i++)
            {
                CreateActivitySprite(_actorEvents[i]);
            }
    }

    private void CreateActivitySprite(ActorEvent actorEvent, Action<Sprite> callBack = null)
    {
        // Passes the current language under the key "language" to StringUtils.fmt together with
        // the imageUrl, and requests the resulting URL.
        var dict = new Dictionary<string, string>();
        dict.Add("language", Game.LanguageManager.language);

        var url = StringUtils.fmt(actorEvent.@event.imageUrl, dict);
        UIUtils.GetSpriteByURL(url, (sprite) =>
        {
            // Caches under the unformatted imageUrl, then invokes the optional callback through
            // Utils.SafeInvoke; the preload in CreateAllActivitySprite passes no callback.
            _spriteDic[actorEvent.@event.imageUrl] = sprite;
            Utils.SafeInvoke(callBack, sprite);
        });
    }

    #region 活动图片点击

    private void OnClickActivityImage(GameObject go)
    {
        // Taps are ignored while _isDrag is set, which OnBeginDrag sets and OnEndDrag clears.
        if (_isDrag) return;
            string path = _currentActorEvent.@event.path;
            Log.Debug("currentActivityPath", path);
            GameUtil.GoToPath(path);        
    }

    #endregion

    /// <summary>
    /// 移动动画
    /// </summary>
    /// <param name="direction">1向左，-1向右</param>
    private void MoveAnimation(int direction, Action callBack)
    {
        var rectTrans = _activityGO.GetComponent<RectTransform>();
        // Moves 100 units past the screen width; with a 1080-wide screen the panel tweens to x =
        // 1180 for direction 1, or to -1180 for -1.
        var moveDistance = Screen.width + 100;

        // Two 0.2 s tweens back to back: out to direction * moveDistance, then from the opposite
        // side back to 0, for 0.4 s in total.
        DOTween.Sequence()
            .Insert(0, rectTrans.DOAnchorPosX(direction * moveDistance, 0.2f).OnComplete(() =>
            {
                // At the 0.2 s midpoint the callback swaps content while the panel is out of view,
                // then the panel is placed on the opposite side (e.g. -1180 after leaving at
                // 1180).
                callBack();
                rectTrans.gameObject.SetActive(false);
                rectTrans.anchoredPosition = new Vector2(-direction * moveDistance, rectTrans.anchoredPosition.y);
                rectTrans.gameObject.SetActive(true);
            }))
            .Insert(0.2f, rectTrans.DOAnchorPosX(0, 0.2f));
          
    }

    private void ClearTexture()
    {
        // Destroys the texture of each cached sprite and empties the cache, so the next OnEnter
        // loads every banner again.
        foreach (var pair in _spriteDic)
        {
            if (pair.Value.texture != null)
                UnityEngine.Object.Destroy(pair.Value.texture);
        }
        _spriteDic.Clear();
    }

    #region 拖动

    private void OnBeginDrag(GameObject go, PointerEventData data)
    {
        _startTime = Time.time;
        _endPosX = 0;
        _startPosX = data.position.x;
        _isDrag = true;
    }

    private void OnEndDrag(GameObject go, PointerEventData data)
    {
        // Example with the default values: a drag from x = 300 to x = 450 in 0.3 s passes both
        // checks (150 > 100, 0.3 < 0.5); a drag of 80 units, or one lasting 0.5 s or more, is
        // ignored.
        _endPosX = data.position.x;
        _isDrag = false;
        //移动距离过短，不滑动
        if (Math.Abs(_endPosX - _startPosX) <= distance) return;
        //滑动时间超过时限，不滑动
        if (Time.time - _startTime >= delayTime) return;
        //向左滑动
        if (_endPosX - _startPosX > 0)
        {
            // A positive delta (the pointer moved toward larger x) goes to the previous page, and
            // a negative one goes to the next.
            LeftChange();
        }
        else //向右滑动
        {
            RightChange();
        }
    }

    private void OnClickLeftButton(GameObject go)
    {
        LeftChange();
    }

    private void OnClickRightButton(GameObject go)
    {
        RightChange();
    }

    private void LeftChange()
    {
        if (_isScrolling) return;
        // Locks further changes for 0.4 s, the length of the two MoveAnimation tweens, so repeated
        // clicks or swipes during the slide are dropped.
        _isScrolling = true;
        Utils.SetTimeout(() =>
        {
            _isScrolling = false;
        }, 0.4f);
        // Wraps from the first page to the last; with 4 events, index 0 becomes 3.
        if (_currentPageIndex == 0)
        {
            _currentPageIndex = _actorEvents.Count - 1;
        }
        else
        {
            _currentPageIndex--;
        }
        // The index and current event update at once, so a banner tap during the slide follows the
        // new page, while the image and dot change only in the animation's midpoint callback.
        _currentActorEvent = _actorEvents[_currentPageIndex];
        MoveAnimation(1, () =>
        {
            RefreshActivityImage(_currentActorEvent);
            RefreshPoint(_currentPageIndex);
        });
    }

    private void RightChange()
    {
        if (_isScrolling) return;
        _isScrolling = true;
        Utils.SetTimeout(() =>
        {
            _isScrolling = false;
        }, 0.4f);
        // Wraps from the last page to the first; with 4 events, index 3 becomes 0.
        if (_currentPageIndex >= _actorEvents.Count - 1)
        {
            _currentPageIndex = 0;
        }
        else
        {
            _currentPageIndex++;
        }
        _currentActorEvent = _actorEvents[_currentPageIndex];
        // Direction -1 slides the panel toward negative x, the mirror of LeftChange.
        MoveAnimation(-1, () =>
        {
            RefreshActivityImage(_currentActorEvent);
            RefreshPoint(_currentPageIndex);
        });
    }
    #endregion
}
