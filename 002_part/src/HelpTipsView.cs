/*
 * Shows the help tips of one type as pages. The dialog opens with a tuple of help type and a
 * callback, and Close runs that callback. OnEnter loads the tips, builds one page dot per tip by
 * cloning the first dot, and shows the first page. The left and right buttons wrap around the
 * list, move the dot at once, and slide the background out and back in, swapping the page content
 * at the midpoint. A flag blocks further slides for the 0.4s a slide takes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HelpTipsView:Dialog
{
    public const string UI_RES_NAME = "HelpTipsPanel";

    Image _tipImage;
    UIText _tipImageText;
    UIText _tipText;

    UIButton _OKButton;
    UIButton _leftButton;
    UIButton _rightButton;

    GameObject _pointLayout;

    GameObject _pointObj;

    GameObject _bg;

    /// <summary>
    /// Page dots keyed by tip index. Key 0 is the template dot itself, and clones are added for
    /// higher keys and kept across openings, so the dictionary only grows.
    /// </summary>
    Dictionary<int, GameObject> _pointDic = new Dictionary<int, GameObject>();

    string _helpType;
    List<HelpTip> _helpTips;

    Action _callback;

    /// <summary>
    /// Zero-based index into _helpTips of the page now shown.
    /// </summary>
    int _currentIndex;

	bool _isScrolling;

    public HelpTipsView()
    {

    }

    public override void Init()
    {
        base.Init();
        this.InitComponent();
    }

    void InitComponent()
    {
        this._tipImage = uiComponents.images[0];
        this._tipImageText = uiComponents.texts[0] as UIText;
        this._tipText = uiComponents.texts[1] as UIText;

        this._leftButton = uiComponents.buttons[0] as UIButton;
        this._rightButton = uiComponents.buttons[1] as UIButton;
        this._OKButton = uiComponents.buttons[2] as UIButton;

        this._OKButton.buttonText.text = Game.LOC_TEXT("BTN_01");

        this._pointLayout = uiComponents.objs[0];
        this._pointObj = uiComponents.objs[1];

        this._bg = uiComponents.objs[3];
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // data must be a Tuple of help type and close callback; any other type throws an invalid
        // cast here.
        Tuple<string, Action> t = (Tuple<string, Action>)data;
        _helpType = t.First;
        _callback = t.Second;

        // With an empty list, CreatePoint hides every dot and RefreshView hides both arrows and
        // leaves the content as it was.
        _helpTips = DataHelper.GetHelpTipByType(_helpType);
        _currentIndex = 0;

        this.CreatePoint();
        this.RefreshPoint(_currentIndex);
        this.RefreshView();
    }



    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(this._OKButton).onClick = this.OnClickOK;
        UIEventTrigger.Get(this._leftButton).onClick = this.OnClickLeftButton;
        UIEventTrigger.Get(this._rightButton).onClick = this.OnClickRightButton;
    }


    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(this._OKButton).onClick = null;
        UIEventTrigger.Get(this._leftButton).onClick = null;
        UIEventTrigger.Get(this._rightButton).onClick = null;
    }

    void OnClickOK(GameObject go)
    {
        this.Close();
    }
    /// <summary>
    /// Closes the view first, then invokes the callback and clears the field, so the callback is
    /// not kept after closing.
    /// </summary>
    public override void Close(string type = null)
    {
        Game.ViewManager.CloseView(this, false);
        Utils.SafeInvoke(this._callback);
        this._callback = null;
    }

    void OnClickLeftButton(GameObject go)
    {
	    if (this._isScrolling)
	    {
		    return;
	    }
	    this._isScrolling = true;
	    // Locks input for the 0.4s a slide takes in total, as right does.
	    Utils.SetTimeout(() => { this._isScrolling = false; }, 0.4f);
        // Wraps from the first tip to the last; with 3 tips, index 0 becomes 2.
        if (_currentIndex <= 0)
        {
            _currentIndex = _helpTips.Count - 1;
        }
        else
        {
            _currentIndex--;
        }
        // The dot moves at once, while the text and image change only when the slide reaches its
        // midpoint.
        this.RefreshPoint(_currentIndex);

        this.MoveAnimation(1, () =>
        {
            this.RefreshView();
        });
    }

    void OnClickRightButton(GameObject go)
    {
	    if (this._isScrolling)
	    {
		    return;
	    }
	    this._isScrolling = true;
	    Utils.SetTimeout(() => { this._isScrolling = false; }, 0.4f);
        // Wraps from the last tip to the first; with 3 tips, index 2 becomes 0.
        if (_currentIndex >= _helpTips.Count - 1)
        {
            _currentIndex = 0;
        }
        else
        {
            _currentIndex++;
        }
        this.RefreshPoint(_currentIndex);
        this.MoveAnimation(-1, () =>
        {
            this.RefreshView();
        });
    }

    /// <summary>
    /// 移动动画
    /// direction 1左-1右
    /// </summary>
    void MoveAnimation(int direction,Action callBack)
    {
        RectTransform bgRect=_bg.GetComponent<RectTransform>();
        // Screen width plus 100 takes the panel fully off the side; a 1080-wide screen gives 1180.
        float moveDistance = Screen.width+100;
        Sequence sequence = DOTween.Sequence();
        float moveTime = 0.2f;
        // The first 0.2s tween moves the panel out along x by direction times the distance; its
        // completion swaps the content through the callback.
        sequence.Insert(0, bgRect.DOAnchorPosX(direction * moveDistance, moveTime).OnComplete(()=>
        {
           callBack();
            bgRect.gameObject.SetActive(false);
            // Puts the panel on the opposite side, so the second tween slides it back in from
            // there; with direction 1 it leaves toward +1180 and returns from -1180.
            bgRect.anchoredPosition=new Vector2((-direction)*moveDistance,bgRect.anchoredPosition.y);
            bgRect.gameObject.SetActive(true);
        }));
        // Starts at 0.2s, right after the outward tween, and ends at 0.4s, matching the input lock
        // in the click handlers.
        sequence.Insert(moveTime, bgRect.DOAnchorPosX(0, moveTime));
    }

    void CreatePoint()
    {
        // Index 0 always reuses the template dot from the layout.
        _pointDic[0] = _pointObj;

        if (_helpTips.Count == 0)
        {
            foreach (var item in _pointDic)
            {
                item.Value.SetActive(false);
            }
            return;
        }

        for (int i = 1; i < _helpTips.Count; i++)
        {
            // Creates dots only for keys not yet present, so clones from an earlier opening are
            // reused; 3 tips after an opening with 5 keeps all 5 and leaves dots 3 and 4 hidden.
            if (i >= _pointDic.Count)
            {
                GameObject point = GameObject.Instantiate(_pointObj, _pointLayout.transform, false);
                _pointDic.Add(i, point);
            }
        }
        foreach (var item in _pointDic)
        {
            // Hides every dot that has a child, along with its highlight child; the loop below
            // then shows only the first _helpTips.Count dots again.
            if (item.Value.transform.childCount != 0)
            {
                item.Value.gameObject.SetActive(false);
                item.Value.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < _helpTips.Count; i++)
        {
            GameObject point;
            if (_pointDic.TryGetValue(i, out point))
            {
                point.SetActive(true);
            }
        }

    }

    void RefreshPoint(int index)
    {
        foreach (var item in _pointDic)
        {
            // Highlights only the dot for index by showing its first child, so each dot needs at
            // least one child here.
            if (item.Key == index)
            {
                item.Value.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                item.Value.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

    }

    void RefreshView()
    {
        // The arrows show only when there are at least two tips to move between.
        if (_helpTips.Count <= 1)
        {
            _leftButton.gameObject.SetActive(false);
            _rightButton.gameObject.SetActive(false);
        }
        else
        {
            _leftButton.gameObject.SetActive(true);
            _rightButton.gameObject.SetActive(true);
        }

        if (_helpTips.Count == 0)
        {
            return;
        }

        HelpTip helpTip = this._helpTips[this._currentIndex];

        // A tip without a resource code shows its description in the plain text alone. Otherwise
        // the image stays hidden until its sprite finishes loading, and the description goes to
        // the text beside the image. Literal backslash-n sequences become line breaks.
        if (string.IsNullOrEmpty(helpTip.resourceCode)) {
            this._tipImage.gameObject.SetActive(false);

            this._tipText.text = helpTip.description.Replace ("\\n", "\n");
            this._tipText.gameObject.SetActive (true);
        } else {
            this._tipImage.gameObject.SetActive(false);
            this._tipText.gameObject.SetActive (false);
            UIUtils.SetOnceSprite(_tipImage, helpTip.resource.icon1, () =>
            {
                this._tipImage.gameObject.SetActive(true);
            });
            this._tipImageText.text = helpTip.description.Replace ("\\n", "\n");
        }

    }

    public override void OnExit()
    {
        base.OnExit();

        // Releases the tip sprite when the dialog leaves.
        UIUtils.SetLucidSprite (this._tipImage);
    }
}
