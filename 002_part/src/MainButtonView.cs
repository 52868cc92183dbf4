/*
 * Bottom navigation bar with six buttons that open the main city, hero, summon, guild, store and
 * setting screens. Each button gets a ButtonAnimatorController that starts closed; the selected
 * button plays its open animation and gets the highlighted text style, while the previous one is
 * reverted. _currentType records the selection: OnEnter sets it from the view data and highlights
 * the matching button after a short delay, and the click handlers set it before opening their
 * screen. The summon red point is refreshed on entry and whenever the summon view model reports a
 * change in summon records.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainButtonView : BaseView
{
    public const string UI_RES_NAME = "MainButtonPanel";
    private UIButton _summonButton;
    private UIButton _heroButton;
    private UIButton _guildButton;
    private UIButton _settingButton;
    private UIButton _storeButton;
    private UIButton _mainCityButton;
    private ButtonAnimatorController _summonAC;
    private ButtonAnimatorController _heroAC;
    private ButtonAnimatorController _mainCityAC;
    private ButtonAnimatorController _guildAC;
    private ButtonAnimatorController _storeAC;
    private ButtonAnimatorController _settingAC;
    private Image _isClickBG;
    private GameObject _isClickButtonObj;

    /// <summary>
    /// Last selected section; the summon and guild clicks compare against it to ignore repeats,
    /// while the other buttons check whether their view is already active.
    /// </summary>
    private MainButtonType _currentType;

    public override void Init()
    {
        base.Init();
        currentSortingOrder = 3000;
        InitComponents();
        SetStaticalTexts();
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_mainCityButton).onClick = OnClickMainCity;
        UIEventTrigger.Get(_heroButton).onClick = OnClickHero;
        UIEventTrigger.Get(_summonButton).onClick = OnClickSummon;
        UIEventTrigger.Get(_guildButton).onClick = OnClickGuild;
        UIEventTrigger.Get(_storeButton).onClick = OnClickStore;
        UIEventTrigger.Get(_settingButton).onClick = OnClickSetting;
        Game.ViewModelManager.summonViewModel.actorSummonRecordChanged += CheckSummonRedPoint;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_mainCityButton).onClick = null;
        UIEventTrigger.Get(_heroButton).onClick = null;
        UIEventTrigger.Get(_summonButton).onClick = null;
        UIEventTrigger.Get(_guildButton).onClick = null;
        UIEventTrigger.Get(_storeButton).onClick = null;
        UIEventTrigger.Get(_settingButton).onClick = null;
        Game.ViewModelManager.summonViewModel.actorSummonRecordChanged -= CheckSummonRedPoint;
    }

    private void InitComponents()
    {
        // Button slots are fixed by index: 0 summon, 1 hero, 2 main city, 3 guild, 4 store, 5
        // setting. Every button needs its animator controller, because RefreshClickBGPosition
        // fetches it from whichever button is highlighted.
        _summonButton = uiComponents.buttons[0] as UIButton;
        _summonAC = _summonButton.gameObject.AddComponent<ButtonAnimatorController>();
        _summonAC.Initialize();
        _summonAC.PlayCloseAnimation();
        _heroButton = uiComponents.buttons[1] as UIButton;
        _heroAC = _heroButton.gameObject.AddComponent<ButtonAnimatorController>();
        _heroAC.Initialize();
        _heroAC.PlayCloseAnimation();
        _mainCityButton = uiComponents.buttons[2] as UIButton;
        _mainCityAC = _mainCityButton.gameObject.AddComponent<ButtonAnimatorController>();
        _mainCityAC.Initialize();
        _mainCityAC.PlayCloseAnimation();
        _guildButton = uiComponents.buttons[3] as UIButton;
        _guildAC = _guildButton.gameObject.AddComponent<ButtonAnimatorController>();
        _guildAC.Initialize();
        _guildAC.PlayCloseAnimation();
        _storeButton = uiComponents.buttons[4] as UIButton;
        _storeAC = _storeButton.gameObject.AddComponent<ButtonAnimatorController>();
        _storeAC.Initialize();
        _storeAC.PlayCloseAnimation();
        _settingButton = uiComponents.buttons[5] as UIButton;
        _settingAC = _settingButton.gameObject.AddComponent<ButtonAnimatorController>();
        _settingAC.Initialize();
        _settingAC.PlayCloseAnimation();
    }

    private void SetStaticalTexts()
    {
        _summonButton.buttonText.text = Game.LOC_TEXT("BTN_15");
        _heroButton.buttonText.text = Game.LOC_TEXT("BTN_18");
        _mainCityButton.buttonText.text = Game.LOC_TEXT("BTN_19");
        _guildButton.buttonText.text =
            Game.LOC_TEXT("BTN_20");
        _storeButton.buttonText.text = Game.LOC_TEXT("BTN_21");
        _settingButton.buttonText.text = Game.LOC_TEXT("BTN_44");
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Null data means no specific section; any other data must be a boxed MainButtonType,
        // since the unboxing cast throws for other types.
        _currentType = data == null ? MainButtonType.MAIN_OTHER : (MainButtonType) data;
        // The highlight is applied through Utils.SetTimeout 0.02 seconds later and uses whatever
        // _currentType holds when the timer fires.
        Utils.SetTimeout(() => { RefreshCurrentButton(_currentType); }, 0.02f);
        CheckSummonRedPoint();
    }

    private void RefreshCurrentButton(MainButtonType mainButtonType)
    {
        GameObject currentButton = null;
        switch (mainButtonType)
        {
            case MainButtonType.MAIN_SUMMON:
                currentButton = _summonButton.gameObject;
                break;
            case MainButtonType.MAIN_HERO:
                currentButton = _heroButton.gameObject;
                break;
            case MainButtonType.MAIN_CITY:
                currentButton = _mainCityButton.gameObject; /////////////////////////////////////////////////////  CITY BUTTON 
                break;
            case MainButtonType.MAIN_SETTING:
                currentButton = _settingButton.gameObject;
                break;
            case MainButtonType.MAIN_STORE:
                currentButton = _storeButton.gameObject;
                break;
            // MAIN_GUILD and MAIN_OTHER have no case and end up here, so they highlight the main
            // city button.
            default:
                currentButton = _mainCityButton.gameObject;
                break;
        }

        RefreshClickBGPosition(currentButton);
    }

    private void OnClickMainCity(GameObject go)
    {
        // GetView can return a hidden instance; only an active one counts as already being on the
        // city screen.
        var v = Game.ViewManager.GetView<MainCityView>(); // CHECK if you are in main city 
        if (v != null && v.gameObject.activeSelf)
        {
            return;
        }

        _currentType = MainButtonType.MAIN_CITY;
        Game.ViewManager.OpenMainCityView();
    }

    private void OnClickHero(GameObject go)
    {
        var v = Game.ViewManager.GetView<MainHeroView>(); // CHECK if you are in MainHero 
        if (v != null && v.gameObject.activeSelf)
        {
            return;
        }

        _currentType = MainButtonType.MAIN_HERO;
        Game.ViewManager.OpenMainHeroView();
    }

    private void OnClickSummon(GameObject go)
    {
        // Summon is guarded by the stored type rather than by the view, so once it is set, further
        // summon clicks do nothing until another handler changes _currentType.
        if (_currentType == MainButtonType.MAIN_SUMMON) // CHECK if you are in summon 
        {
            return;
        }

        _currentType = MainButtonType.MAIN_SUMMON;

        LocalSummon localSummon = LocalSummon.GetLocalSummon();
        // With no saved summon or a finished one, the view model opens the summon view and its
        // callback replaces all views with MainSummonView, adding the summon help tips the first
        // time; an unfinished summon opens SummonTipsView with its focus id instead.
        if (localSummon == null || localSummon.isEndSummon)
        {
            Game.ViewModelManager.summonViewModel.OpenSummonView(() =>
            {
                Game.ViewManager.RemoveAllView();
                Game.ViewManager.ShowView<MainSummonView>();

                //3-1 - 全局召唤引导 6040;
                if (LocalHelpTips.CheckFirstHelpTips(GameConstant.HELP_SUMMON))
                {
                    Game.ViewManager.ShowView<HelpTipsView>(new Tuple<string, System.Action>(GameConstant.HELP_SUMMON, null));
                }
            });
        }
        else // To resummon page
        {
            Game.ViewManager.ShowView<SummonTipsView>(localSummon.localActorSummonRecord.summonFocusId);
        }
    }

    private void OnClickGuild(GameObject go)
    {
        if (_currentType == MainButtonType.MAIN_GUILD)
        {
            return;
        }

        _currentType = MainButtonType.MAIN_GUILD;
        // Guild only shows an alert with a single blue button; _currentType is still set to
        // MAIN_GUILD, so repeated guild clicks are ignored until another section is chosen.
        AlertView alertView = Game.ViewManager.ShowView<AlertView>();
        alertView.SetContent(Game.LOC_TEXT("ARENA_MAIN_VIEW_01")).SetBlueLabel(Game.LOC_TEXT("BTN_01"));
    }

    public void OnClickStore(GameObject go)
    {
        var v = Game.ViewManager.GetView<ShopView>(); // CHECK if you are in shop 
        if (v != null && v.gameObject.activeSelf)
        {
            return;
        }

        // The store click records MAIN_CITY as the current type and sends a tap tag through the
        // account SDK before opening the shop.
        _currentType = MainButtonType.MAIN_CITY;
        Game.sdk.accountSdk.SetExtData("tap_shop_button");
        Game.ViewManager.OpenShopView();
    }

    private void OnClickSetting(GameObject go)
    {
        var v = Game.ViewManager.GetView<MainSettingView>(); // CHECK if you are in setting 
        if (v != null && v.gameObject.activeSelf)
        {
            return;
        }

        _currentType = MainButtonType.MAIN_SETTING;
        // All views are removed before the settings view is shown.
        Game.ViewManager.RemoveAllView();
        Game.ViewManager.ShowView<MainSettingView>(false);
    }

    public void RefreshClickBGPosition(GameObject go)
    {
        // Selecting the button that is already highlighted does nothing, so its animation is not
        // replayed.
        if (go == _isClickButtonObj)
        {
            return;
        }

        ButtonAnimatorController AC;
        // On the first call there is no previous button to revert; after that, the previous one
        // plays its close animation and gets its normal text style back.
        if (_isClickButtonObj != null)
        {
            AC = _isClickButtonObj.GetComponent<ButtonAnimatorController>();
            AC.PlayCloseAnimation();
            ((UIText) _isClickButtonObj.GetComponent<UIButton>().buttonText).StyleName = "1_28_C001_4_C002";
        }

        // go must carry a UIButton whose buttonText is a UIText, or the cast below throws.
        _isClickButtonObj = go;
        ((UIText) go.GetComponent<UIButton>().buttonText).StyleName = "1_28_C001_4_C005";
        AC = go.GetComponent<ButtonAnimatorController>();
        AC.PlayOpenAnimation();
    }

    private void CheckSummonRedPoint()
    {
        // The result arrives in a callback, which sets the summon button's red point to the
        // returned flag.
        Game.ViewModelManager.summonViewModel.CheckInSummonPoint((isFirstSummon) => //RedPoint beside summon button
        {
            _summonButton.redPoint = isFirstSummon;
        });
    }
}
