/*
 * Pages through tip pictures in a horizontal scroll rect. The left and right buttons change a
 * 1-based page number, MoveContentRect tweens the scroll position to that page and lights the
 * matching dot, and OK closes the view. A _scrolling flag ignores clicks while a tween runs and
 * for half a second after it. Sprites are assigned on each entry and released on exit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SRF;

public class GuideTipsView : BaseView
{

	public const string UI_RES_NAME = "GuideTipsPanel";

	private GameObject _pointBox;

	private ScrollRect _scrollRect;

	private UIButton _leftBtn;
	private UIButton _rightBtn;
	private UIButton _okBtn;
	private Text _tipText1;
	private Text _tipText2;
	private Text _okBtnLabel;

	/// <summary>
	/// Page number, starting at 1; page 1 is the leftmost child of the scroll content.
	/// </summary>
	private int _sn = 1;

	private bool _scrolling;

	/// <summary>
	/// Sprite keys handed out in child order, so the first content child gets the first key.
	/// </summary>
	private string[] _tipImgs = new string[] { "guide_tip01", "guide_tip02" };

	public GuideTipsView ()
	{
	}

	public override void Init ()
	{
		base.Init ();
		this.InitComponent ();
		this.InitStaticalLabel ();
	}

	private void InitComponent ()
	{
		this._scrollRect = this.uiComponents.scrollRects [0];
		this._pointBox = this.uiComponents.objs [0];

		this._leftBtn = this.uiComponents.buttons [0] as UIButton;
		this._rightBtn = this.uiComponents.buttons [1] as UIButton;
		this._okBtn = this.uiComponents.buttons [2] as UIButton;

		this._tipText1 = this.uiComponents.texts [0];
		this._tipText2 = this.uiComponents.texts [1];
		this._okBtnLabel = this.uiComponents.texts [2];
	}

	private void InitStaticalLabel ()
	{
		this._tipText1.text = Game.LOC_TEXT ("GUIDE_TEXT_01");
		this._tipText2.text = Game.LOC_TEXT ("GUIDE_TEXT_02");
		this._okBtnLabel.text = Game.LOC_TEXT ("BTN_01");
	}


	public override void OnEnter ()
	{
		base.OnEnter ();

		this.SetTipImages ();

		// Resets to the first page on every entry; MoveContentRect then tweens back to it and sets
		// the dot.
		this._sn = 1;

		this.MoveContentRect ();
	}

	private void SetTipImages ()
	{
		int i = 0;
		var children = this._scrollRect.content.transform.GetChildren ();
		foreach (Transform child in children) {
			// 显示提示图片
			var img = child.GetComponentInChildren<Image> ();
			textureFactory.SpriteFactory.SetSprite (img, this._tipImgs [i]);
			i++;
		}
	}
	
	private void OnLeftBtnBeClick (GameObject go = null)
	{
		if (this._scrolling) {
			return;
		}
		// Stops at page 1; the pages do not wrap around.
		if (this._sn - 1 <= 0) {
			return;
		}
		this._sn--;
		this.MoveContentRect ();
	}

	private void OnRightBtnBeClick (GameObject go = null)
	{
		if (this._scrolling) {
			return;
		}
		// Stops at the last content child; with 2 children, page 2 is the end.
		if (this._sn + 1 > this._scrollRect.content.childCount) {
			return;
		}

		this._sn++;

		this.MoveContentRect ();
	}

	private void MoveContentRect (bool animate = true)
	{
		this._scrolling = true;
		// Captures the page at the start, so the completion handler can see if _sn changed during
		// the tween and tween again to the new page instead of unlocking.
		int sn = this._sn;
		// Maps the page to a 0..1 position; with 2 children, page 1 gives 0/1 = 0 and page 2 gives
		// 1/1 = 1.
		float normalizedPos = (float)(this._sn - 1) / (this._scrollRect.content.childCount - 1);

		this.MoveTipBox ();

		this._scrollRect.DOHorizontalNormalizedPos (normalizedPos, animate ? 0.5f : 0f).OnComplete (delegate() {
			if (sn != this._sn) {
				this.MoveContentRect ();
			} else {
				// The lock holds for another half second after the tween settles, so clicks in
				// that time are ignored.
				Utils.SetTimeout (delegate {
					this._scrolling = false;
				}, 0.5f);
			}
		});
	}

	private void OnOkBeClick (GameObject go = null)
	{
		Game.ViewManager.CloseView<GuideTipsView> (false);
	}

	private void MoveTipBox ()
	{
		int length = this._pointBox.transform.childCount;

		for (int i = 0; i < length; i++) {
			var pointBox = this._pointBox.transform.GetChild (i);
			var point = pointBox.GetChild (0);

			// Only the dot at index _sn - 1 shows its first child, so each dot holder needs at
			// least one child.
			point.gameObject.SetActive (i == this._sn - 1);
		}
	}

	public override void AddListener ()
	{
		base.AddListener ();
		UIEventTrigger.Get (this._leftBtn).onClick = this.OnLeftBtnBeClick;
		UIEventTrigger.Get (this._rightBtn).onClick = this.OnRightBtnBeClick;
		UIEventTrigger.Get (this._okBtn).onClick = this.OnOkBeClick;
	}

	public override void RemoveListener ()
	{
		base.RemoveListener ();
		UIEventTrigger.Get (this._leftBtn).onClick = null;
		UIEventTrigger.Get (this._rightBtn).onClick = null;
		UIEventTrigger.Get (this._okBtn).onClick = null;
	}

	public override void OnExit ()
	{
		base.OnExit ();

		var children = this._scrollRect.content.transform.GetChildren ();
		foreach (Transform child in children) {
			var img = child.GetComponentInChildren<Image> ();
			UIUtils.SetLucidSprite (img);
		}
	}
}
