/*
 * Top bar for story screens. It reuses MainTopView's stamina and purchase logic with a different
 * prefab layout that adds back and map buttons. By default the back button opens the main city and
 * the map button opens the world map with no argument, and subclasses override both. Only the
 * name, stamina and crystal parts are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryHeadView : MainTopView
{
    public new const string UI_RES_NAME = "HeadPanel";
    protected UnityEngine.UI.Button _backBtn;
    protected UnityEngine.UI.Button _mapBtn;
    //显示返回
    protected UnityEngine.UI.Image _aImage;
    protected UnityEngine.UI.Image _bImage;
    protected GameObject _bg_1;
    protected GameObject _bg_2;

    public override void InitComponent()
    {
        // These indices follow this prefab's layout rather than MainTopView's, and _featherCount
        // is not bound here.
        _backBtn = uiComponents.buttons[0] as UIButton;
        _mapBtn = uiComponents.buttons[1] as UIButton;
        _staminaBtn = uiComponents.buttons[2] as UIButton;
        _crystalBtn = uiComponents.buttons[3] as UIButton;
        _nameText = uiComponents.texts[0] as UIText;
        _staminaText = uiComponents.texts[1] as UIText;
        _crystalCount = uiComponents.texts[2] as UIText;
        _aImage = uiComponents.images[0];
        _bImage = uiComponents.images[1];
        _bg_1 = uiComponents.objs[1];
        _bg_2 = uiComponents.objs[2];
        _staminaProgress = uiComponents.sliders[0];
        _staminaContainerObj = uiComponents.objs[0];
        _arena_0 = uiComponents.images[2];
        _arena_1 = uiComponents.images[3];
        _arena_2 = uiComponents.images[4];
        _arena_3 = uiComponents.images[5];
        _arenaCountObj = uiComponents.objs[3];
        // Back clicks play the cancel sound.
        Game.SoundManager.Binder.BindGameObjectClickSound(_backBtn.gameObject, "audio_fd_button_cancel");
    }

    /// <summary>
    /// Feather is left out because _featherCount stays unassigned in this layout and RefreshFeather
    /// would read it. The arena images are bound but are not refreshed by this override.
    /// </summary>
    protected override void RefreshTopView()
    {
        RefreshActorName();
        RefreshStamina();
        RefreshCrystal();
    }

    protected virtual void OnBackBtnClick(GameObject go)
    {
        Game.ViewManager.OpenMainCityView();
    }

    protected virtual void OnMapBtnClick(GameObject go)
    {
        Game.ViewManager.OpenWorldMapView(null);
    }

    /// <summary>
    /// Replaces the base subscriptions rather than adding to them. Article changes are not
    /// subscribed here, and RemoveListener must drop exactly this set.
    /// </summary>
    public override void AddListener()
    {
        _viewModel.ChangeHandler += OnChangeHandler;
        _viewModel.MoneyChangeCallBack += OnChangeHandler;
        _viewModel.ArenaDuelingChanceChangeCallBack += OnChangeHandler;
        UIEventTrigger.Get(_staminaBtn).onClick = BuyStamina;
        UIEventTrigger.Get(_crystalBtn).onClick = BuyCrystal;
        UIEventTrigger.Get(_staminaContainerObj).onClick = ShowStaminaTip;
        UIEventTrigger.Get(_backBtn).onClick = OnBackBtnClick;
        UIEventTrigger.Get(_mapBtn).onClick = OnMapBtnClick;
    }

    public override void RemoveListener()
    {

        _viewModel.ChangeHandler -= OnChangeHandler;
        _viewModel.MoneyChangeCallBack -= OnChangeHandler;
        _viewModel.ArenaDuelingChanceChangeCallBack -= OnChangeHandler;
        UIEventTrigger.Get(_staminaBtn).onClick = null;
        UIEventTrigger.Get(_crystalBtn).onClick = null;
        UIEventTrigger.Get(_staminaContainerObj).onClick = null;
        UIEventTrigger.Get(_backBtn).onClick = null;
        UIEventTrigger.Get(_mapBtn).onClick = null;
    }
}
