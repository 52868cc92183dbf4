/*
 * Serves as a base dialog with red and blue buttons. Listeners are attached and removed through
 * virtual methods that subclasses can replace. By default, both buttons just close the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmallWindowView : Dialog {

	public const string UI_RES_NAME = "AlertPanel";

	// red button
	protected Button _redBtn;
	// blue button
	protected Button _blueBtn;


	public override void Init() {
		base.Init();
		InitComponent();
	}

	protected virtual void InitComponent() {
		_redBtn = this.uiComponents.buttons[0];
		_blueBtn = this.uiComponents.buttons[1];

		// Only the red button gets a click sound, and it is bound once at init rather than on
		// every showing.
		Game.SoundManager.Binder.BindGameObjectClickSound(this._redBtn.gameObject, "audio_fd_button_cancel");
	}

	public override void AddListener() {
		base.AddListener();
		AddBtnsListener();
	}

	public override void RemoveListener() {
		base.RemoveListener();
		RemoveBtnsListener();
	}

	/// <summary>
	/// Subclasses override these to change which handlers the buttons use. RemoveBtnsListener
	/// should clear whatever AddBtnsListener set.
	/// </summary>
	protected virtual void AddBtnsListener() {
		UIEventTrigger.Get(_blueBtn).onClick = OnBlueButtonClicked;
		UIEventTrigger.Get(_redBtn).onClick = OnRedButtonClicked;
	}

	protected virtual void RemoveBtnsListener() {
		UIEventTrigger.Get(_blueBtn).onClick = null;
		UIEventTrigger.Get(_redBtn).onClick = null;
	}

	protected virtual void OnRedButtonClicked(GameObject go) {
		Game.ViewManager.CloseView(this);
	}

	protected virtual void OnBlueButtonClicked(GameObject go) {
		Game.ViewManager.CloseView(this);
	}

	public override void OnExit() {
		base.OnExit();
	}
}
