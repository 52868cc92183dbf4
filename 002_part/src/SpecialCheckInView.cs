/*
 * Shows a check-in dialog whose confirm button only closes it. Every exit notifies the actor with
 * "SPECIAL_CHECKIN_VIEW_CLOSE".
 */
using UnityEngine;

public class SpecialCheckInView : Dialog {
	public const string UI_RES_NAME = "CheckInPanel";

	private UIButton _confirmButton;
	private CheckInViewModel _viewModel;

	public override void Init() {
		base.Init();
		_viewModel = Game.ViewModelManager.checkInViewModel;
		InitComponent();
	}

	private void InitComponent() {
		_confirmButton = this.uiComponents.buttons[0] as UIButton;
	}

	public override void OnEnter() {
		base.OnEnter();
	}

	public override void AddListener() {
		base.AddListener();
		UIEventTrigger.Get(_confirmButton).onClick = OnClickConfirmButton;
	}

	public override void RemoveListener() {
		base.RemoveListener();
	}

	public override void OnExit() {
		base.OnExit();
		// This sends the notification on every exit, whether the dialog was closed by confirm or
		// in some other way.
		GameData.actor.Notify("SPECIAL_CHECKIN_VIEW_CLOSE");
	}

	public override void OnExitComplete() {
		base.OnExitComplete();
	}

	private void OnClickConfirmButton(GameObject go) {
		Close();
	}

}
