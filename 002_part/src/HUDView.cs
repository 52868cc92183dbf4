using System;
using UnityEngine;
using UnityEngine.UI;

public class HUDView : BaseView
{
	public const string UI_RES_NAME = "HUDPanel";

	private Image _content;
	private Text _loadingText;
	
	/// <summary>
	/// Static, so it counts open requests across all callers: the overlay opens on the first Show
	/// and closes when the last Remove brings the count to 0.
	/// </summary>
	private static int _count = 0;

	private long _timeoutId;

	public HUDView ()
	{
	}

	public override void Init ()
	{
		base.Init ();
		this._content = this.uiComponents.images [0];
		this._loadingText = this.uiComponents.texts [0];
	}

	public override void OnEnter ()
	{
		base.OnEnter ();

		// The content stays hidden for the first second, so short requests finish without the
		// overlay flashing. A timer left from an earlier opening is cleared first.
		this._content.gameObject.SetActive (false);

		Utils.ClearTimeout(_timeoutId);
		_timeoutId = Utils.SetTimeout(()=>{
			// Shows the message passed to Show, or the generic loading text when none was given.
			this._loadingText.text = this.data == null ? Game.LOC_TEXT ("COMMON_LOADING") : data.ToString();
			this._content.gameObject.SetActive (true);
		}, 1f);
	}
	
	public static void Show (string message = null)
	{
		_count++;
		if (_count == 1) {
			Game.ViewManager.ShowView<HUDView> (message);
		}
	}
	
	public static void Remove ()
	{
		// Clamped at 0, so an extra Remove cannot make the count negative and keep the overlay
		// open on the next Show.
		_count = Math.Max (_count - 1, 0);
		if (_count == 0) {
			Game.ViewManager.CloseView<HUDView>(false);
		}
	}

}
