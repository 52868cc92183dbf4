/*
 * Builds the settings panel. Init caches the panel's image, text and button components by enum
 * index and fills in the fixed localized labels. On each entry, OnEnter sets the backgrounds, the
 * actor id line and the look of each toggle button, then fades the panel in. Each of the three
 * toggle buttons flips one stored setting when clicked: combat animation is kept in PlayerPrefs,
 * and music and sound effects go through the sound manager. The button is then redrawn with SetBtn
 * and the view model is told that a setting changed. AddListener wires the clicks, RemoveListener
 * clears them, and OnExit swaps the background sprites out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/*
 * 设置界面
 */
[UIRes(GameSettingView.UI_RES_NAME)]
public class GameSettingView : BaseView
{
    //UI文件名
    public const string UI_RES_NAME = "GameSettingPanel";

    //下面是UI元素
    //前边的是保留的自动生成部分
    //以下文字按钮不要重命名

    protected enum UIImages
    {
        /// <summary>
        /// The enum values are used as indexes into the uiComponents arrays, so they must match the
        /// order of the components in the panel resource.
        /// </summary>
        Background = 0,
        Background2 = 1
    }

    protected enum UITexts
    {
        Title = 0,
        ID = 1,
        AnimationSet = 2,
        MusicSet = 3,
        SoundSet = 4
    }

    protected enum UIButtons
    {
        Back = 0,
        AnimationSet = 1,
        MusicSet = 2,
        SoundSet = 3
    }

    //UI文本
    protected Text _titleText;
    //UI ID文本
    protected Text _idText;
    //UI动画设置文本
    protected Text _animationSetText;
    //UI音乐设置文本
    protected Text _musicSetText;
    //UI音效设置文本
    protected Text _soundSetText;

    //UI返回按钮
    protected Button _backBtn;
    //UI动画设置按钮
    protected Button _animationSetBtn;
    //UI音乐设置按钮
    protected Button _musicSetBtn;
    //UI音效设置按钮
    protected Button _soundSetBtn;

    /// <summary>
    /// This is the shared view model, taken from the view model manager in Init. It supplies the
    /// actor id and receives change notifications.
    /// </summary>
    protected GameSettingViewModel _viewModel;

    //背景图
    protected Image _background;
    protected Image _background2;

    #region Overridden

    public override void Init()
    {
        base.Init();
        _viewModel = Game.ViewModelManager.gameSettingViewModel;
        // Components must be cached before InitStaticalLabels writes to the text fields, or those
        // fields would still be null.
        InitComponents();
        InitStaticalLabels();
    }

    protected virtual void InitComponents()
    {
        _background = uiComponents.images[(int) UIImages.Background];
        _background2 = uiComponents.images[(int) UIImages.Background2];

        _titleText = uiComponents.texts[(int) UITexts.Title];
        _idText = uiComponents.texts[(int) UITexts.ID];
        _animationSetText = uiComponents.texts[(int) UITexts.AnimationSet];
        _musicSetText = uiComponents.texts[(int) UITexts.MusicSet];
        _soundSetText = uiComponents.texts[(int) UITexts.SoundSet];

        _backBtn = uiComponents.buttons[(int) UIButtons.Back];
        _animationSetBtn = uiComponents.buttons[(int) UIButtons.AnimationSet];
        _musicSetBtn = uiComponents.buttons[(int) UIButtons.MusicSet];
        _soundSetBtn = uiComponents.buttons[(int) UIButtons.SoundSet];
    }

    protected virtual void InitStaticalLabels()
    {
        _titleText.text = Game.LOC_TEXT("GAME_SET_TEXT_01");
        _animationSetText.text = Game.LOC_TEXT("GAME_SET_TEXT_02");
        _musicSetText.text = Game.LOC_TEXT("GAME_SET_TEXT_03");
        _soundSetText.text = Game.LOC_TEXT("GAME_SET_TEXT_04");
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // The panel starts fully transparent so the Fade call at the end brings it to alpha 1 over
        // 0.5 seconds, after all content has been set.
        SetCanvasGroupAlpha(0);

        SetBackground();

        // The id line is rebuilt on each entry as the localized prefix followed by the actor id
        // from the view model. The button states below are also read fresh each time.
        SetUserIdText();

        //动画设置按钮背景
        SetBtn(_animationSetBtn, IsCombatAnimationOpened);
        //音乐按钮背景
        SetBtn(_musicSetBtn, Game.SoundManager.IsBGMOpen);
        //音效按钮背景
        SetBtn(_soundSetBtn, Game.SoundManager.IsSoundFxOpen);

        Fade(1, 0.5f);
    }

    protected void SetBackground()
    {
        UIUtils.SetTSSprite(_background, "bg_09");
        UIUtils.SetTSSprite(_background2, "bg_11");
    }

    void SetUserIdText()
    {
        long actorId = _viewModel.GetActorId();
        _idText.text = Game.LOC_TEXT("GAME_SET_TEXT_05") + actorId;
    }

    /// <summary>
    /// Takes the first Image and the first UIText found under the button; GetComponentInChildren
    /// checks the button's own object first. It shows one sprite and label pair when the setting is
    /// on and the other pair when it is off. It never changes the stored setting itself.
    /// </summary>
    void SetBtn(Button button, Boolean openEnable)
    {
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

    /// <summary>
    /// Flips the PlayerPrefs-backed flag, then redraws the button from the value read back through
    /// the property, so the button shows what was stored.
    /// </summary>
    void OnAnimationSetBtnClick(GameObject go = null)
    {
        IsCombatAnimationOpened = !IsCombatAnimationOpened;
        SetBtn(_animationSetBtn, IsCombatAnimationOpened);

        _viewModel.OnGameSettingChanged();
    }

    /// <summary>
    /// Flips the sound manager's music flag, redraws from its new value, then notifies the view
    /// model, in the same order as the other toggles.
    /// </summary>
    void OnMusicSetBtnClick(GameObject go = null)
    {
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

    /// <summary>
    /// Virtual so that a subclass can change what the back button does; the base version closes
    /// this panel type through the view manager.
    /// </summary>
    protected virtual void ClickBackBtn()
    {
        Game.ViewManager.CloseView<GameSettingView>();
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_animationSetBtn).onClick = OnAnimationSetBtnClick;
        UIEventTrigger.Get(_musicSetBtn).onClick = OnMusicSetBtnClick;
        UIEventTrigger.Get(_soundSetBtn).onClick = OnSoundSetBtnClick;
        UIEventTrigger.Get(_backBtn).onClick = OnBackBtnClick;

        // Only the back button gets a click sound bound here.
        Game.SoundManager.Binder.BindGameObjectClickSound(_backBtn.gameObject, "audio_fd_button_cancel");
    }

    public override void RemoveListener()
    {
        // Each handler is set to null rather than unsubscribed, which drops whatever handler the
        // trigger holds for that button.
        base.RemoveListener();
        UIEventTrigger.Get(_animationSetBtn).onClick = null;
        UIEventTrigger.Get(_musicSetBtn).onClick = null;
        UIEventTrigger.Get(_soundSetBtn).onClick = null;
        UIEventTrigger.Get(_backBtn).onClick = null;
    }

    #endregion

    #region PlayerPrefs KEY

    //战斗显示动画 默认值(0:不显示  1:显示)
    public Boolean IsCombatAnimationOpened
    {
        get
        {
            // A missing key reads as 1, so combat animation counts as on until the player turns it
            // off. Any stored value other than 0 also counts as on.
            return !(PlayerPrefs.GetInt("prefs_key_combat_animation", 1) == 0);
        }
        set
        {
            // Stores 0 for off and 1 for on, which matches how the getter reads it back.
            PlayerPrefs.SetInt("prefs_key_combat_animation", value == false ? 0 : 1);
        }
    }

    #endregion

    public override void OnExit()
    {
        base.OnExit();
        // Replaces the background sprites on exit; SetBackground sets them again on the next
        // OnEnter.
        UIUtils.SetLucidSprite(_background);
        UIUtils.SetLucidSprite(_background2);
    }
}
