/*
 * Shows a site's name and description as a prelude. Entry data must be a SiteDetailVO. A timeout
 * set on entry marks the prelude as closed after 1.5 delay units. Stop cancels that timeout, and
 * Closed exposes the flag to other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class SitePreludeView : BaseView {

	public const string UI_RES_NAME = "SitePreludePanel";

	private UIText _siteNumText;
	private UIText _siteNameText;
	private Image _maskImage;

	private bool _closed; // prelude closed

	private int _siteId;

	private long _timeoutId;

	public override void Init() {
		base.Init();
		dispose = true;
		_siteNameText = uiComponents.texts[0] as UIText;
		_siteNumText = uiComponents.texts[1] as UIText;
	}

	public override void OnEnter() {
		base.OnEnter();
		_closed = false;
		var siteDetail = this.data as SiteDetailVO;
		_siteNameText.text = siteDetail.name;
		_siteNumText.text = siteDetail.description;
		// The id is kept so Stop can cancel a timeout that has not yet fired.
		_timeoutId = Utils.SetTimeout(()=>{
			_closed = true;
		}, 1.5f);
	}

	public override void OnExit() {
		base.OnExit();
		_siteNameText.text = string.Empty;
		_siteNumText.text = string.Empty;
	}

	private void Close(GameObject go = null) {
		// After the flag is set, by the timeout or by an earlier call, this does nothing. The view
		// is closed at most once per entry.
		if (_closed) {
			return;
		}
		_closed = !_closed;
		Game.ViewManager.CloseView<SitePreludeView>();
	}

	public override void AddListener() {
		base.AddListener();
	}

	public override void RemoveListener() {
		base.RemoveListener();
	}

	public override void Stop() {
		base.Stop();
		Utils.ClearTimeout(_timeoutId);
	}

	public bool Closed {
		get {
			return _closed;
		}
	}
}
