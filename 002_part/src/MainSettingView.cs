/*
 * Drives the main settings panel. Init caches the settings view model, binds UI components by
 * their list positions and fills the fixed labels. Each OnEnter shows the shared main button view,
 * loads the background sprites, writes the actor id, and paints the three toggle buttons from
 * their stored states; OnExit swaps the backgrounds for a lucid sprite. AddListener attaches the
 * click handlers and RemoveListener clears them. The toggle handlers flip a stored flag, repaint
 * the button and notify the view model, while the other buttons open the redeem-code view, the
 * languages view or alert dialogs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSettingView : BaseView
{
	public const string UI_RES_NAME = "MainSettingPanel";

	protected Text _codeLabel;

	protected Text _titleText;
	protected Text _idText;
	protected Text _animationSetText;
	protected Text _musicSetText;
	protected Text _soundSetText;
	protected Text _languageLabel;
	protected Text _changeAccountText;
	protected Text _facebookLabel;
	protected Text _serviceLabel;

	protected UIButton _codeBtn;
	protected UIButton _backBtn;
	protected UIButton _animationSetBtn;
	protected UIButton _musicSetBtn;
	protected UIButton _soundSetBtn;
	protected UIButton _changeLanguageBtn;
	protected UIButton _changeAccountBtn;
	protected UIButton _facebookShareBtn;
	protected UIButton _serviceBtn;

	protected GameSettingViewModel _viewModel;

	protected Image _background;
	protected Image _background2;
	bool _isShowReturn;

	public MainSettingView()
	{
	}

	public override void Init()
	{
		base.Init();
		// _viewModel must be set before OnEnter or any toggle click, because SetUserIdText and the
		// toggle handlers call into it.
		_viewModel = Game.ViewModelManager.gameSettingViewModel;
		// InitComponents must run before InitStaticalLabels, which writes through the fields it
		// fills.
		InitComponents();
		InitStaticalLabels();
	}

	protected void InitComponents()
	{
		// Components are bound by index, so the order of the images, buttons and texts lists in
		// uiComponents must match these assignments. A shorter list throws here, and an entry that
		// is not a UIButton becomes null through the as cast.
		_background = uiComponents.images[0];
		_background2 = uiComponents.images[1];

		_backBtn = uiComponents.buttons[0] as UIButton;
		_animationSetBtn = uiComponents.buttons[1] as UIButton;
		_musicSetBtn = uiComponents.buttons[2] as UIButton;
		_soundSetBtn = uiComponents.buttons[3] as UIButton;
		_changeAccountBtn = uiComponents.buttons[4] as UIButton;
		_codeBtn = uiComponents.buttons[5] as UIButton;
		_changeLanguageBtn = uiComponents.buttons[6] as UIButton;
		_facebookShareBtn = uiComponents.buttons[7] as UIButton;
		_serviceBtn = uiComponents.buttons[8] as UIButton;

		_titleText = uiComponents.texts[0];
		_idText = uiComponents.texts[1];
		_animationSetText = uiComponents.texts[2];
		_musicSetText = uiComponents.texts[3];
		_soundSetText = uiComponents.texts[4];
		_changeAccountText = uiComponents.texts[5];
		_codeLabel = uiComponents.texts[6];
		_languageLabel = uiComponents.texts[7];
		_facebookLabel = uiComponents.texts[8];
		_serviceLabel = uiComponents.texts[9];
	}

	protected void InitStaticalLabels()
	{
		_titleText.text = Game.LOC_TEXT("GAME_SET_TEXT_01");
		_animationSetText.text = Game.LOC_TEXT("GAME_SET_TEXT_02");
		_musicSetText.text = Game.LOC_TEXT("GAME_SET_TEXT_03");
		_soundSetText.text = Game.LOC_TEXT("GAME_SET_TEXT_04");
		_changeAccountText.text = Game.LOC_TEXT("GAME_SET_TEXT_06");
		_codeLabel.text = Game.LOC_TEXT("GAME_SET_TEXT_10");
		_facebookLabel.text = Game.LOC_TEXT("GAME_SET_TEXT_14");
		_serviceLabel.text = Game.LOC_TEXT("GAME_SET_TEXT_15");

		// These captions are written through UIButton.buttonText, so they rely on the casts in
		// InitComponents having produced UIButton instances.
		_changeAccountBtn.buttonText.text = Game.LOC_TEXT("BTN_42");
		_codeBtn.buttonText.text = Game.LOC_TEXT("GAME_SET_TEXT_11");
		_changeLanguageBtn.buttonText.text = Game.LOC_TEXT("BTN_42");
		_facebookShareBtn.buttonText.text = Game.LOC_TEXT("BTN_67");
		_serviceBtn.buttonText.text = Game.LOC_TEXT("BTN_68");
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		Game.ViewManager.ShowView<MainButtonView>(MainButtonType.MAIN_SETTING, false, true);
		SetBackground();
		// Toggle states are read again on each entry, so changes stored while the panel was closed
		// show up when it reopens.
		SetUserIdText();
		SetBtn(_animationSetBtn, IsCombatAnimationOpened);
		SetBtn(_musicSetBtn, Game.SoundManager.IsBGMOpen);
		SetBtn(_soundSetBtn, Game.SoundManager.IsSoundFxOpen);
		SetLanguageLabel();
	}
	
	public override void OnExit()
	{
		base.OnExit();

		// The backgrounds are loaded in OnEnter and replaced here, so every visit reloads both
		// sprites.
		UIUtils.SetLucidSprite(_background);
		UIUtils.SetLucidSprite(_background2);
	}

	protected void SetBackground()
	{
        UIUtils.SetTSSprite(_background, "bg_09");
        UIUtils.SetTSSprite(_background2, "bg_11");
    }

	void SetUserIdText()
	{
		long id = _viewModel.GetActorId();
		// The numeric id is appended to the localized prefix by string concatenation; id 12345
		// gives the prefix text followed directly by 12345.
		_idText.text = Game.LOC_TEXT("GAME_SET_TEXT_05") + id;
	}

	void SetBtn(Button button, bool openEnable)
	{
		// GetComponentInChildren also searches the button's own GameObject first, so this can
		// return the button's own Image rather than a child's. A true openEnable selects one
		// sprite and caption pair, and false selects the other.
		Image image = button.transform.GetComponentInChildren<Image>();
		UIText uiText = button.transform.GetComponentInChildren<UIText>();
		if (openEnable)
		{
			UIUtils.SetSprite(image, "button_010");
			uiText.text = Game.LOC_TEXT("BTN_14");
		}
		else
		{
			UIUtils.SetSprite(image, "button_09");
			uiText.text = Game.LOC_TEXT("BTN_13");
		}
	}

	void SetLanguageLabel()
	{
		_languageLabel.text = Game.LanguageManager.name;
	}

	public bool IsCombatAnimationOpened
	{
		get
		{
			// A missing key defaults to 1, so combat animation counts as on until it is turned
			// off. Any stored nonzero value reads as true.
			return PlayerPrefs.GetInt("prefs_key_combat_animation", 1) != 0;
		}
		set
		{
			PlayerPrefs.SetInt("prefs_key_combat_animation", value ? 1 : 0);
		}
	}

	public override void AddListener()
	{
		base.AddListener();
		// Assigning onClick replaces the earlier handler rather than adding one, so a second
		// AddListener call does not make a click fire twice.
		UIEventTrigger.Get(_animationSetBtn).onClick = OnAnimationSetBtnClick;
		UIEventTrigger.Get(_musicSetBtn).onClick = OnMusicSetBtnClick;
		UIEventTrigger.Get(_soundSetBtn).onClick = OnSoundSetBtnClick;
		UIEventTrigger.Get(_backBtn).onClick = OnBackBtnClick;
		UIEventTrigger.Get(_changeAccountBtn).onClick = OnClickChangeAccount;
		UIEventTrigger.Get(_codeBtn).onClick = OnCodeBtnClick;
		UIEventTrigger.Get(_changeLanguageBtn).onClick = OnChangeLanguageBtnClick;
		UIEventTrigger.Get(_facebookShareBtn).onClick = OnFacebookBtnClick;
		UIEventTrigger.Get(_serviceBtn).onClick = OnServiceBtnClick;

		// Only the back button gets a click sound here, and RemoveListener does not unbind it.
		Game.SoundManager.Binder.BindGameObjectClickSound(_backBtn.gameObject, "audio_fd_button_cancel");
	}

	public override void RemoveListener()
	{
		base.RemoveListener();
		UIEventTrigger.Get(_animationSetBtn).onClick = null;
		UIEventTrigger.Get(_musicSetBtn).onClick = null;
		UIEventTrigger.Get(_soundSetBtn).onClick = null;
		UIEventTrigger.Get(_backBtn).onClick = null;
		UIEventTrigger.Get(_changeAccountBtn).onClick = null;
		UIEventTrigger.Get(_codeBtn).onClick = null;
		UIEventTrigger.Get(_changeLanguageBtn).onClick = null;
		UIEventTrigger.Get(_facebookShareBtn).onClick = null;
		UIEventTrigger.Get(_serviceBtn).onClick = null;
	}

	protected void ClickBackBtn()
	{
		Game.ViewManager.OpenMainCityView();
	}

	void OnClickChangeAccount(GameObject go = null)
	{
		AlertView view = Game.ViewManager.ShowView<AlertView>(null, false, true);
		// Only the blue button gets a handler, which logs out through the SDK. No handler is set
		// for the red button here.
		view.SetContent(Game.LOC_TEXT("GAME_SET_TEXT_07"))
			.SetBlueLabel(Game.LOC_TEXT("BTN_01"))
			.SetRedLabel(Game.LOC_TEXT("BTN_02"))
			.SetBlueBtnHandler(() =>
		    {
				Game.sdk.Logout(null);
			});
	}

	void OnAnimationSetBtnClick(GameObject go = null)
	{
		// The new value is stored first and then read back to repaint the button, so the button
		// shows the stored state.
		IsCombatAnimationOpened = !IsCombatAnimationOpened;
		SetBtn(_animationSetBtn, IsCombatAnimationOpened);
		_viewModel.OnGameSettingChanged();
	}

	void OnMusicSetBtnClick(GameObject go = null)
	{
		// Music and sound effects follow the same flip, repaint and notify order, with the state
		// kept on SoundManager instead of PlayerPrefs.
		Game.SoundManager.IsBGMOpen = !Game.SoundManager.IsBGMOpen;
		SetBtn(_musicSetBtn, Game.SoundManager.IsBGMOpen);
		_viewModel.OnGameSettingChanged();
	}

	void OnSoundSetBtnClick(GameObject go = null)
	{
		Game.SoundManager.IsSoundFxOpen = !Game.SoundManager.IsSoundFxOpen;
		SetBtn(_soundSetBtn, Game.SoundManager.IsSoundFxOpen);
		_viewModel.OnGameSettingChanged();
	}

	void OnBackBtnClick(GameObject go = null)
	{
		ClickBackBtn();
	}

	void OnCodeBtnClick(GameObject go)
	{
        Game.ViewManager.ShowView<RedeemCodeView> (null, false, true);
	}

	void OnChangeLanguageBtnClick(GameObject go)
	{
		Game.ViewManager.ShowView<LanguagesView>(null, false, true);
	}

	void OnFacebookBtnClick(GameObject go)
	{
	}

	void OnServiceBtnClick(GameObject go)
	{
		AlertView view = Game.ViewManager.ShowView<AlertView>(null, false, true);
		// This content goes through LOC_TEXT_N instead of LOC_TEXT, and the dialog gets only a
		// blue label with no handler.
		view.SetContent(Game.LOC_TEXT_N("GAME_SET_TEXT_16"))
			.SetBlueLabel(Game.LOC_TEXT("BTN_01"));
	}
}
